// Stand-in for RCWebViewDBLibrary.Models, the product's LINQ to SQL row classes over SQL Server:
// only the columns and links that Security reads. Setting a link sets its key, as LINQ to SQL does.
using System;
using System.Data.Linq;

namespace RCWebViewDBLibrary.Models
{
    public class ActiveDirectoryGroupUser
    {
        public int GroupId { get; set; }
        public string Username { get; set; }
        public string DisplayName { get; set; }
    }

    public class Role
    {
        public int Id { get; set; }
        public long SettingsMask { get; set; }
        public long RoleMask { get; set; }
        public int? AccessLevel { get; set; }
        public int? NavTree { get; set; }
        public uint RowPermissionLevel { get; set; }
        public EntitySet<RoleSystemAccess> RoleSystemAccesses { get; } = new EntitySet<RoleSystemAccess>();
    }

    public class RoleSystemAccess
    {
        private Systems systems;
        public int SystemId { get; private set; }
        public Systems Systems { get { return systems; } set { systems = value; SystemId = value.Id; } }
    }

    public class Systems
    {
        public int Id { get; set; }
        public string SystemName { get; set; }
    }

    public class Site
    {
        public int Id { get; set; }
        public string Path { get; set; }
    }

    public class UserRole
    {
        private Role role;
        public int UserId { get; set; }
        public int RoleId { get; private set; }
        public DateTime Added { get; set; }
        public Role Role { get { return role; } set { role = value; RoleId = value.Id; } }
    }

    public class Users
    {
        public enum UserTypes { ActiveDirectoryGroup = 1 }

        public int Id { get; set; }
        public string UserID { get; set; }
        public string Name { get; set; }
        public string HelpURL { get; set; }
        public int? UserType { get; set; }
        public int? SiteId { get; set; }
        public int? LogOutTime { get; set; }
        public long RoleMask { get; set; }
        public int AccessLevel { get; set; }
    }

    public class UserSettings
    {
        public int UserId { get; set; }
        public int? SiteId { get; set; }
        public int? NavTree { get; set; }
    }
}
