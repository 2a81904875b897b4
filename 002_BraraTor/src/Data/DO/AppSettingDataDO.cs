/*
 * Holds one user's value for one app setting; the constructor builds a composite string key from
 * the login, app and setting IDs.
 */
using BraraTor.MMPServiceClient;
using System.Linq;
using System.Text;

namespace BraraTor.Data.DO
{
    public class AppSettingDataDO
    {
        [SQLite.Net.Attributes.PrimaryKey]
        public string ID { get; set; }
        public int SettingID { get; set; }
        public string UserID { get; set; }
        public string Value { get; set; }

        public AppSettingDataDO() { }

        public AppSettingDataDO(AppSettingDO setting, LoginUserDO loggedInUser, string value)
        {
            var ConditionSeparator = "<>";
            var sb = new StringBuilder();
            // The key is LoginID, AppID and setting ID joined by "<>". For example, login "u1",
            // AppID 3 and setting 7 give "u1<>3<>7", so each user, app and setting combination
            // maps to one row.
            this.ID = sb.Append(loggedInUser.LoginID).Append(ConditionSeparator).Append(setting.AppID).Append(ConditionSeparator).Append(setting.ID).ToString();
            this.SettingID = setting.ID;
            this.UserID = loggedInUser.LoginID;
            this.Value = value;
        }
    }
}
