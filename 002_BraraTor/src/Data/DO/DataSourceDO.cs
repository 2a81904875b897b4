/*
 * Holds one data source record copied from a service DataSource and turns its stored text into a
 * list for list views. HasValue guards GetDataSourceValues, which picks a parsing path from
 * DatasourceType: it splits lines, evaluates an expression against the shared data context, or
 * parses a JSON array.
 */
using BraraTor.Data.Bindings;
using BraraTor.MMPServiceClient;
using Newtonsoft.Json;
using SQLite.Net.Attributes;
using System.Collections;
using System.Collections.Generic;

namespace BraraTor.Data.DO {
    public class DataSourceDO {
        [PrimaryKey]
        public int ID { get; set; }
        public string DatasourceName { get; set; }
        public string DatasourceType { get; set; }
        public int ParentID { get; set; }
        public string ParentTable { get; set; }
        public string DatasourceValue { get; set; }

        public DataSourceDO() {

        }

        public DataSourceDO(DataSource dataSource) {
            ID = dataSource.ID;
            ParentID = dataSource.parentID;
            ParentTable = dataSource.parentTable;
            DatasourceName = dataSource.datasourceName;
            DatasourceType = dataSource.datasourceType;
            DatasourceValue = dataSource.datasourceValue;
        }

        /// <summary>
        /// A value that is null, empty or only whitespace counts as absent.
        /// </summary>
        public bool HasValue() {
            return !string.IsNullOrEmpty(DatasourceValue) && !string.IsNullOrEmpty(DatasourceValue.Trim());
        }

        public IList GetDataSourceValues() {
            if (HasValue()) {
				// Separators are tried in array order at each position, so "\r\n" gives one break
				// and not an extra empty line. The verbatim entry also splits on the literal
				// escaped text. Example: "a\r\nb " gives ["a", "b"].
				if (this.DatasourceType == "string_lines") {
					string[] lines = DatasourceValue.Split (new string[] {
						@"\r\n",
						"\r\n",
						"\n",
						"\r"
					}, System.StringSplitOptions.None);
					List<string> retVal = new List<string> ();
					foreach (string li in lines) {
						retVal.Add (li.Trim ());
					}
					return retVal;
				}
				else if (this.DatasourceType == "expression") {
					var context = DataContext.GetInstance(false);

					return Miracle.Expressions.ExpressionEngine.Eval<IList>(context, this.DatasourceValue,true);
				}
				else if (this.DatasourceType == "json") {
					var data = Newtonsoft.Json.JsonConvert.DeserializeObject<List<object>>(this.DatasourceValue);
					return data;
				}
			}
			// Also reached for a DatasourceType that matches none of the three names.
			return null;
		}
    }
}
