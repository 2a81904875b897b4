/*
 * Maps one application setting received from the service client into a row that SQLite can store,
 * renaming the service fields along the way. The persisted columns are plain scalars, while
 * DataSource and Data hang off the object in memory only. The user-specific value for a setting
 * lives in a separate AppSettingDataDO row, not in this one.
 */
using BraraTor.MMPServiceClient;
using Newtonsoft.Json;

namespace BraraTor.Data.DO
{
    public class AppSettingDO
    {
        [SQLite.Net.Attributes.PrimaryKey]
        public int ID { get; set; }
        public int AppID { get; set; }
        public bool IsEditable { get; set; }
        public bool IsVisible { get; set; }
        public int SettingOrder { get; set; }
        public string Key { get; set; }
        public string DefaultValue { get; set; }
        public string ControlType { get; set; }
        public string SectionName { get; set; }
        public string DisplayExpression { get; set; }
        public string DisplayText { get; set; }
        public string ValueExpression { get; set; }
        /// <summary>
        /// Ignore keeps both nested objects out of the SQLite table, so a setting read back from
        /// the database has them null until a caller assigns them.
        /// </summary>
        [SQLite.Net.Attributes.Ignore]
        public DataSourceDO DataSource { get; set; }
        [SQLite.Net.Attributes.Ignore]
        public AppSettingDataDO Data { get; set; }

        public AppSettingDO() { }

        public AppSettingDO(AppSetting appSetting)
        {
            this.ID = appSetting.ID;
            this.AppID = appSetting.appID;
            this.IsEditable = appSetting.editable;
            this.IsVisible = appSetting.visible;
            this.SettingOrder = appSetting.settingOrder;
            this.Key = appSetting.key;
            // The service's value becomes the default and its valueType becomes ControlType, so
            // the control kind is chosen from the service's type string.
            this.DefaultValue = appSetting.value;
            this.ControlType = appSetting.valueType;
            this.SectionName = appSetting.sectionName;
            this.DisplayExpression = appSetting.displayExpression;
            this.DisplayText = appSetting.displayText;
            this.ValueExpression = appSetting.valueExpression;
            // DataSource stays null when the service sends none; Data is never filled by this
            // constructor.
            if (appSetting.datasource != null)
                this.DataSource = new DataSourceDO(appSetting.datasource);
        }
    }
}
