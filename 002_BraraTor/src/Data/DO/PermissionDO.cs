/*
 * Stores one service permission for a component under SQLite.Net. The permission type is kept as
 * the enum's name text, while roles and expression are copied as strings.
 */
namespace BraraTor.Data.DO
{
    using BraraTor.MMPServiceClient;
    using SQLite.Net.Attributes;

    public class PermissionDO
    {
        public PermissionDO()
        {
        }

        public PermissionDO(Permission permission)
        {
            this.ID = permission.ID;
            this.AppID = permission.appID;
            this.ComponentID = permission.componentID;
            this.ComponentType = permission.componentType;
            // ToString on the enum yields its name, so Type holds text such as the member name
            // rather than an int like the other DOs.
            this.Type = permission.type.ToString();
            this.Roles = permission.roles;
            this.Expression = permission.expression;
        }

        [PrimaryKey]
        public int ID { get; set; }

        public int AppID { get; set; }

        public int ComponentID { get; set; }

        public string ComponentType { get; set; }

        public string Type { get; set; }

        public string Roles { get; set; }

        public string Expression { get; set; }
    }
}
