/*
 * Local record tying a named role to one login within one app, with a composite string key.
 */
using System;
using System.Linq;
using SQLite.Net.Attributes;
using BraraTor.MMPServiceClient;

namespace BraraTor.Data.DO
{
    public class UserRoleDO
    {
        #region Persisted Properties

        [PrimaryKey]
        public string ID { get; set; }
        public string Name { get; set; }
        public string LoginID { get; set; }
        public string AppID { get; set; }

        #endregion
        #region Contructor

        public UserRoleDO()
        {
        }

        public UserRoleDO(UserRole userRole, string appID, string loginID)
        {
            this.Name = userRole.name;
            this.LoginID = loginID;
            this.AppID = appID;
            // For appID "7", loginID "u1" and role "admin", the key is "7-u1-admin".
            this.ID = String.Join("-", appID, loginID, userRole.name);
        }
        #endregion
    }
}
