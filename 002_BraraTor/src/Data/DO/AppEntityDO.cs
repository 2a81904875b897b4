using System;
using System.Collections.ObjectModel;
using System.Linq;
using BraraTor.BL;
using BraraTor.Data.DO.Utils;
using BraraTor.MMPServiceClient;
using SQLite.Net.Attributes;

namespace BraraTor.Data.DO
{
    /// <summary>
    /// Local copy of an app entity: its definition, and in Data the rows this device holds. A
    /// child entity (ParentEntityID above 0) refers to its parent's rows through
    /// EntityForeignKeyField.
    /// </summary>
    public class AppEntityDO
    {
        [PrimaryKey]
        public int ID { get; set; }
        public int AppID { get; set; }
        public string Name { get; set; }
        public string DisplayName { get; set; }
        public string EntityForeignKeyField { get; set; }
        public string EntityForeignKeyGuidField { get; set; }
        public int ParentEntityID { get; set; }
        public string ParentRefField { get; set; }
        public string EntityWhereClause { get; set; }
        public bool RequiresLogin { get; set; }
        public bool SyncAtLogin { get; set; }
        public TimeSpan SyncFrequency { get; set; }
        public DateTime LastSyncTime { get; set; }
        /// <summary>
        /// The parameters of the entity's data service and of its submissions, as JSON.
        /// </summary>
        public string GetServiceParams { get; set; }
        public string SubmitDataParams { get; set; }

        /// <summary>
        /// Not stored with the entity; fields and rows are rows of their own.
        /// </summary>
        [Ignore]
        public ObservableCollection<AppEntityFieldDO> Fields { get; set; }
        [Ignore]
        public ObservableCollection<AppEntityDataDO> Data { get; set; }

        [Ignore]
        public bool HasPrimaryKey
        {
            get { return GetPrimaryKey() != null; }
        }

        [Ignore]
        public bool IsSubEntity
        {
            get { return ParentEntityID > 0; }
        }

        public AppEntityDO()
        {
        }

        public AppEntityDO(Entity entity)
        {
            ID = entity.entityID;
            AppID = entity.appID;
            Name = entity.entityName;
            DisplayName = entity.displayName;
            EntityForeignKeyField = entity.entityForeignKeyField;
            ParentEntityID = entity.parentEntityID;
            ParentRefField = entity.parentRefField;
            EntityWhereClause = entity.entityWhereClause;
            RequiresLogin = entity.requiresLogin;
            SyncAtLogin = entity.syncAtLogin;
            SyncFrequency = entity.syncFrequency;
            GetServiceParams = DOUtils.SerializeJSON(entity.getServiceParams);
            SubmitDataParams = DOUtils.SerializeJSON(entity.submitDataParams);
            Fields = new ObservableCollection<AppEntityFieldDO>();
            if (entity.fields != null)
            {
                foreach (var field in entity.fields)
                {
                    Fields.Add(new AppEntityFieldDO(field, entity.entityID));
                }
            }
        }

        /// <summary>
        /// The name of the primary key field, without brackets; null when the entity has none.
        /// </summary>
        public string GetPrimaryKey()
        {
            var field = Fields == null ? null : Fields.FirstOrDefault(f => f.IsPrimaryKey);
            return field == null ? null : field.GetFieldNameWithoutBrackets();
        }

        /// <summary>
        /// Stores Data in the local database as the rows of the logged-in user, and drops the rows
        /// that are no longer in it.
        /// </summary>
        public void DLSave()
        {
            AppDatabase.Instance.SaveEntityDataSync(this, AppController.GetInstance().LoggedInUser);
        }
    }
}
