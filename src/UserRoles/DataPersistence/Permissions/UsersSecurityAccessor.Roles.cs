/*
 * Private readers over the shared user-roles context for the security accessor's permission work:
 * one lists a user's active roles, newest Added first, as AppliedRolesSettings; the other gives
 * the user's own RoleMask and AccessLevel.
 */
using Reliable.BusinessDomains.Users;
using System.Collections.Generic;
using System.Linq;

namespace Reliable.DataPersistence.Users.Permissions
{
    public partial class UsersSecurityAccessor
    {
        private IList<AppliedRolesSettings> GetAppliedRolesSettings(IUserIdentity userIdentity)
        {
            // A role counts only with its isActive bit (4) set: a SettingsMask of 12 passes, 8
            // does not; ToList runs the query once.
            return userRolesContext.UserRoles.Where(userRole => userRole.UserId == userIdentity.Id && (userRole.Role.SettingsMask & (long)RolePermissions.isActive) != 0)
                                   .OrderByDescending(userRole => userRole.Added)
                                   .Select(userRole => new AppliedRolesSettings
                                   {
                                       AccessLevel = userRole.Role.AccessLevel,
                                       Added = userRole.Added,
                                       RoleId = userRole.RoleId,
                                       RoleMask = userRole.Role.RoleMask,
                                       SettingsMask = userRole.Role.SettingsMask
                                   })
                                   .ToList();
        }

        private EffectiveUserPermissions GetUserPermissions(IUserIdentity userIdentity)
        {
            // With no Users row for the id, a fresh EffectiveUserPermissions comes back instead of
            // null.
            return userRolesContext.Users.Where(user => user.Id == userIdentity.Id)
                                   .Select(user => new EffectiveUserPermissions { RoleMask = user.RoleMask, AccessLevel = user.AccessLevel })
                                   .FirstOrDefault() ?? new EffectiveUserPermissions();
        }
    }
}
