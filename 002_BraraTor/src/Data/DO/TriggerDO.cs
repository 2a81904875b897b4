/*
 * Holds one trigger copied from the service. Its parameters are kept twice: as a JSON string in
 * DataString for storage, and as the Data dictionary in memory. Records read back from storage get
 * Data rebuilt by LoadData. The GetParam family reads parameters in three ways: converted
 * directly, decoded from JSON, or evaluated as an expression with a fallback to the literal value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SQLite.Net.Attributes;
using BraraTor.UI;
using Miracle.Expressions;
using Miracle.Expressions.Types;
using BraraTor.BL;
using BraraTor.Data.DO.Utils;
using Newtonsoft.Json;
using Xamarin.Forms;
using BraraTor.MMPServiceClient;

namespace BraraTor.Data.DO
{
	public class TriggerDO
	{
        #region Contructor

        public TriggerDO()
        {
        }

        public TriggerDO(MMPServiceClient.Trigger trigger)
        {
			ID = trigger.ID;
			ControlActionID = trigger.control_actionID;
			ExecutionState = trigger.executionState;
			TriggerDomain = (int)trigger.triggerDomain;
			TriggerName = trigger.triggerName;
			TriggerOrder = trigger.triggerOrder;
			TriggerType = (int)trigger.triggerType;
			ConnectorID = trigger.triggerValue.connectorID;
			EntityName = trigger.triggerValue.entityName;
			Method = trigger.triggerValue.method;
			PageID = trigger.triggerValue.pageID;
			TargetPage = trigger.targetPage;
			ServiceID = trigger.triggerValue.serviceID;
			ParentID = trigger.parentTriggerID;

            // The service sends parameters as a JSON list of key/value pairs, turned here into a
            // dictionary. A duplicate key makes ToDictionary throw, and null JSON leaves Data
            // null. DataString is written with type names, which is the form LoadData reads back.
            Dictionary<string, object> data = DOUtils.DeserializeJSON<List<KeyValuePair<string, object>>>(trigger.triggerValue.data.data)?.ToDictionary(t => t.Key, t => t.Value);
            this.Data = data;
            this.DataString = DOUtils.SerializeJSON(this.Data);
        }

        #endregion


        #region Persisted properties

        [PrimaryKey]
		public int ID { get; set; }
		public int ControlActionID { get; set; }
		/// <summary>
		/// Marked Ignore, so it is not stored despite sitting among the persisted properties.
		/// </summary>
		[Ignore]
		public TriggerExecutionState ExecutionState { get; set; }
		public int TriggerDomain { get; set; }
		public string TriggerName { get; set; }
		public int TriggerOrder { get; set; }
		public int TriggerType { get; set; }
		public string EntityName { get; set; }
		public string Method { get; set; }
		public int PageID { get; set; }
		public int TargetPage { get; set; }
		public int ServiceID { get; set; }
		public int ConnectorID { get; set; }
        public int ParentID { get; set; }
        public string DataString { get; set; }

        #endregion
        #region Non persisted properties

        /// <summary>
        /// Not stored, so it is null after a load until LoadData decodes DataString.
        /// </summary>
        [Ignore]
        public Dictionary<string, object> Data { get; set; } // Time saving variables after first read

        #endregion

        #region Accesors
        
        /// <summary>
        /// Decodes only when Data is still empty, so calling it again is cheap. Without this call,
        /// GetParam on a loaded record returns the default.
        /// </summary>
        public void LoadData()
        {
            if (this.Data == null && this.DataString != null)
            {
                this.Data = DOUtils.DeserializeJSON<Dictionary<string, object>>(this.DataString);
            }
         }

        // JSON should bre received with this format {"key : "svalue", "key2 : myValue}
        // Will receive a JSONString in values
        public T GetParam<T>(String key, T defaultValue = default(T))
        {
            // Returns defaultValue when Data is null or the key is missing. Otherwise the raw
            // value is converted through TypeMapper.ToType.
            object val;
            if (this.Data != null && this.Data.TryGetValue(key, out val))
            {
                return TypeMapper.ToType<T>(val);
            }
            return defaultValue;
        }

        // Expected JSON string en URL
        public T GetJSONParam<T>(String key, T defaultValue = default(T))
        {
            // The parameter is read as a string and decoded with default Newtonsoft settings. A
            // missing or empty string gives defaultValue.
            string stringJSON = this.GetParam<String>(key);
            if (!string.IsNullOrEmpty(stringJSON))
            {
                return JsonConvert.DeserializeObject<T>(stringJSON);
            }
            return defaultValue;
        }
        
        /// <summary>
        /// Evaluates the parameter text as an expression. A result that is null or equal to
        /// default(T) counts as empty. For T=int, a result of 0 returns GetParam&lt;int&gt;(key)
        /// when literalIfDefault is set, and defaultValue otherwise. A missing parameter also
        /// returns defaultValue.
        /// </summary>
        public T GetExpressionParam<T>(string key, ActionArgs args, T defaultValue = default(T), bool literalIfDefault = true, bool monitor = false)
				{
					string stringExpressionParam = this.GetParam<String>(key);
        	if (!string.IsNullOrEmpty(stringExpressionParam))
        	{
						ExpressionData ed = AppController.BuildExpressionData(stringExpressionParam, args, monitor);
						T result = ExpressionEngine.Eval<T>(null, ed);
						if (result != null && !result.Equals(default(T)))
						{
							return result;
            }
						else if (literalIfDefault)
						{
							return this.GetParam<T>(key);
						}
        	}

					return defaultValue;
				}

		#endregion

	}
}
