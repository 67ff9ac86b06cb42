// Stand-in for RCWebViewDBLibrary's role login settings: a role's navigation tree and the row
// permission level that says which kinds of access (View, ...) the role applies to.
using System.Collections.Generic;
using System.Linq;

namespace RCWebViewDBLibrary.Models
{
    public class RoleData
    {
        public RoleData(Role role)
        {
            LoginInfo = new UserItemLoginInfo { NavTree = role.NavTree, RowPermissionLevel = role.RowPermissionLevel };
        }

        public UserItemLoginInfo LoginInfo { get; }
    }

    public class UserItemLoginInfo
    {
        public class RowPermissionLevels
        {
            public enum PermissionType : uint { View = 1 }
        }

        public int? NavTree { get; set; }
        public uint RowPermissionLevel { get; set; }

        public static List<RoleData> GetAppliedRoles(List<RoleData> roles, uint permissionType)
        {
            return roles.Where(role => (role.LoginInfo.RowPermissionLevel & permissionType) != 0).ToList();
        }
    }
}
