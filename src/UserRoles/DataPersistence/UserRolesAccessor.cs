/*
 * Finds the systems a user may reach through roles. Only active roles flagged forceAllSystems or
 * canAccessAllSite are considered. If any of them has forceAllSystems, an empty list is returned.
 * Otherwise the system rows of the canAccessAllSite roles come back, one per system id. A user
 * with no qualifying role gets null.
 */
using Reliable.BusinessDomains.Users;
using Reliable.BusinessDomains.Users.PermittedSystems;
using RCWebViewDBLibrary.Models;
using System.Collections.Generic;
using System.Data.Linq;
using System.Linq;

namespace Reliable.DataPersistence.Users.Roles
{
    public class UserRolesAccessor : PermittedSystems.IRolesSystemsDataAccessor
    {
        private readonly UserRolesContext databaseContext;

        public UserRolesAccessor(UserRolesContext databaseContext) 
        {
            this.databaseContext = databaseContext;
        }

        public IQueryable<ISystemInfo> GetRolesPermittedSystemsForUser(int userId)
        {
            IQueryable<ISystemInfo> permittedSystemList = null;
            var userRoles = GetAppliedRolesForUserWithSystemAccess(userId);
            // With no qualifying role the result stays null, which differs from the empty list
            // returned below.
            if (userRoles.Any())
            {
                if (UsersRolesHaveForceAllSystems(userRoles))
                {
                    permittedSystemList = new List<ISystemInfo>().AsQueryable(); 
                }
                else 
                {
                    var roleSystemAccessList = GetRoleSystemAccesses(userRoles);
                    permittedSystemList = roleSystemAccessList.Select(rsa => new SystemsInfoBasic(rsa.Systems.Id, rsa.Systems.SystemName));
                }
            }
            return permittedSystemList;
        }

        private IQueryable<Role> GetAppliedRolesForUserWithSystemAccess(int userId)
        {
            // A role qualifies only when isActive is set and at least one of forceAllSystems or
            // canAccessAllSite is set.
            return  databaseContext.UserRoles.Where(userRole => userRole.UserId == userId && (userRole.Role.SettingsMask & (long)RolePermissions.isActive) != 0 
                                            && ((userRole.Role.SettingsMask & (long)RolePermissions.forceAllSystems) != 0 
                                            || (userRole.Role.SettingsMask & (long)RolePermissions.canAccessAllSite) != 0)).Select(userRole => userRole.Role);
        }

        private IQueryable<RoleSystemAccess> GetRoleSystemAccesses(IQueryable<Role> roleList)
        {
            // After the cast, flattening, grouping and First run in memory over each role's
            // EntitySet. Grouping by SystemId removes duplicates: roles with systems 1,2 and 2,3
            // yield rows for 1, 2 and 3.
            return ((IEnumerable<EntitySet<RoleSystemAccess>>)roleList.Where(role => (role.SettingsMask & (long)RolePermissions.canAccessAllSite) != 0)
                .Select(role => role.RoleSystemAccesses))
                .SelectMany(rsa => rsa)
                .GroupBy(rsa => rsa.SystemId)
                .Select(group => group.First()).AsQueryable();
        }

        private bool UsersRolesHaveForceAllSystems(IQueryable<Role> roleList)
        {
            return roleList.Any(role => (role.SettingsMask & (long)RolePermissions.forceAllSystems) != 0);
        }

    }
}
