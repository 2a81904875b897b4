/*
 * Converts a service search result into a cached user row plus one role row per role. The user's
 * composite ID is built first and then copied into every role, so role rows point back to their
 * user through SearchUserID. Roles is ignored by SQLite, so only the role rows keep roles in the
 * database.
 */
using BraraTor.MMPServiceClient;
using System;
using System.Collections.Generic;

namespace BraraTor.Data.DO
{
    public class SearchUserDO
    {
        [SQLite.Net.Attributes.PrimaryKey]
        public string ID { get; set; }
        public int AppID { get; set; }
        public string UserName { get; set; }
        public string LoginId { get; set; }
        public string DisplayName { get; set; }
        public string FullName { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string MiddleName { get; set; }
        public byte[] ProfilePicture { get; set; }
        [SQLite.Net.Attributes.Ignore]
        public System.Collections.Generic.List<SearchUserRoleDO> Roles { get; set; }
        public string Email { get; set; }
        public string Position { get; set; }
        public string Department { get; set; }
        public DateTime? JoiningDate { get; set; }
        public string ReportTo { get; set; }
        public string Address { get; set; }
        public string ConnectorTitle { get; set; }
        public string ConnectorName { get; set; }
        public int ConnectorID { get; set; }

        public SearchUserDO() { }
        /// <summary>
        /// Service fields are copied as-is. The ID and the role list come last because both depend
        /// on the copied values.
        /// </summary>
        public SearchUserDO(BraraTor.MMPServiceClient.SearchUser user, int AppID)
        {
            this.AppID = AppID;
            this.UserName = user.userName;
            this.LoginId = user.loginId;
            this.DisplayName = user.displayName;
            this.FullName = user.fullName;
            this.FirstName = user.firstName;
            this.LastName = user.lastName;
            this.MiddleName = user.middleName;
            this.ProfilePicture = user.profilePicture;
            this.Email = user.email;
            this.Position = user.position;
            this.Department = user.department;
            this.JoiningDate = user.joiningDate;
            this.ReportTo = user.reportTo;
            this.Address = user.address;
            this.ConnectorTitle = user.connectorTitle;
            this.ConnectorName = user.connectorName;
            this.ConnectorID = user.connectorID;

            // The ID joins AppID, ConnectorTitle and LoginId with "<>". For example, 5,
            // "Directory" and "abc" give "5<>Directory<>abc"; a null ConnectorTitle concatenates
            // as empty and gives "5<><>abc".
            this.ID = AppID.ToString() + "<>" + ConnectorTitle + "<>" + LoginId;
            // Roles is always a list after this constructor, and it is empty when the service
            // sends no roles. It has to follow the ID assignment because each role copies this.ID.
            this.Roles = new List<SearchUserRoleDO>();
            if (user.roles != null)
                foreach (UserRole role in user.roles)
                    this.Roles.Add(new SearchUserRoleDO(role, this.ID));

        }
    }

    public class SearchUserRoleDO
    {
        [SQLite.Net.Attributes.PrimaryKey]
        public string ID { get; set; }
        public string Name { get; set; }
        public string SearchUserID { get; set; }

        public SearchUserRoleDO(BraraTor.MMPServiceClient.UserRole role, string searchUserID)
        {
            this.Name = role.name;
            this.SearchUserID = searchUserID;
            // The role key extends the user key with the role name; for example,
            // "5<>Directory<>abc<>Admin". Two roles with the same name under one user therefore
            // share an ID.
            this.ID = SearchUserID + "<>" + Name;
        }
    }
}
