/*
 * Answers permission questions about a user. Checks on system access go to the permitted-systems
 * accessor, except that super admins are let through before any lookup. Effective permissions
 * start from the user's applied role settings and base permissions. When no roles apply, the base
 * is returned unchanged. Otherwise the roles are merged by OR-ing their masks and keeping the
 * highest access level.
 */
using Reliable.BusinessDomains.Users;
using Reliable.BusinessDomains.Users.Permissions;
using Reliable.BusinessDomains.Users.PermittedSystems;
using Reliable.DataPersistence.Users.Roles;
using System.Collections.Generic;
using System.Linq;

namespace Reliable.DataPersistence.Users.Permissions
{
    public partial class UsersSecurityAccessor : IUsersSecurityAccessor
    {
        private readonly UserRolesContext userRolesContext;
        private readonly IPermittedSystemsAccessor permittedSystemsAccessor;

        public UsersSecurityAccessor(UserRolesContext userRolesContext, IPermittedSystemsAccessor permittedSystemsAccessor)
        {
            this.userRolesContext = userRolesContext;
            this.permittedSystemsAccessor = permittedSystemsAccessor;
        }

        public bool CanUserAccessSystem(IUserIdentity userIdentity, int systemId)
        {
            // Super admins skip the per-system lookup and pass for any system id.
            if (userIdentity.IsSuperAdminUser()) { return true; }

            return permittedSystemsAccessor.CheckIfUserHasAccessToSystem(userIdentity.SiteIdentity.Id, userIdentity.Id, systemId);
        }

        public IEffectiveUserPermissions GetEffectiveUserPermissions(IUserIdentity userIdentity)
        {
            var appliedRolesSettings = GetAppliedRolesSettings(userIdentity);
            EffectiveUserPermissions basePermissions = GetUserPermissions(userIdentity);

            // A null list and an empty list are treated alike, so the base permissions stand as
            // loaded.
            if (appliedRolesSettings == null || !appliedRolesSettings.Any())
            {
                return basePermissions;
            }

            return GetUserPermissionsFromRoles(appliedRolesSettings, basePermissions);
        }

        public ICollection<ISystemInfo> GetPermittedSystemsCollection(IUserIdentity userIdentity)
        {
            // ToArray copies the accessor's results into an array before returning them.
            return permittedSystemsAccessor.GetPermittedSystems(userIdentity.SiteIdentity.Id, userIdentity.Id).ToArray();
        }

        public bool HasRestrictedSystemAccess(IUserIdentity userIdentity)
        {
            // Access counts as restricted whenever the accessor does not report unrestricted
            // access for this site and user.
            return !permittedSystemsAccessor.CheckUserHasUnrestrictedAccess(userIdentity.SiteIdentity.Id, userIdentity.Id);
        }

        private EffectiveUserPermissions GetUserPermissionsFromRoles(IList<AppliedRolesSettings> appliedRolesSettings, EffectiveUserPermissions usersBasePermissions)
        {
            EffectiveUserPermissions userRolesBasedPermissions = new EffectiveUserPermissions
            {
                RoleMask = 0,
                AccessLevel = 0
            };

            // Set with |=, so a single role without the superAdmin bit is enough to make it true.
            bool infoUserRolesOnly = false;

            foreach (var appliedRolesSetting in appliedRolesSettings)
            {
                infoUserRolesOnly |= ((appliedRolesSetting.RoleMask & (long)RolePermissions.superAdmin) == 0);
                userRolesBasedPermissions.RoleMask |= appliedRolesSetting.RoleMask;

                if (appliedRolesSetting.AccessLevel != null)
                {
                    // Null levels are skipped and the largest remaining level wins. Because the
                    // start is 0, negative levels never win, and roles that are all null give 0.
                    if (appliedRolesSetting.AccessLevel.Value > userRolesBasedPermissions.AccessLevel)
                    {
                        userRolesBasedPermissions.AccessLevel = appliedRolesSetting.AccessLevel.Value;
                    }
                }
            }

            // The superAdmin bit survives only if every role carries it. For example, masks
            // superAdmin|x and y give a union with superAdmin, which is then cleared because the
            // second role lacks it.
            if(infoUserRolesOnly)
            {
                userRolesBasedPermissions.RoleMask &= ~(long)RolePermissions.superAdmin;
            }

            // Only the dashboardAdmin bit is taken from the base permissions. The base's other
            // bits and its access level do not reach the result.
            if ((usersBasePermissions.RoleMask & (long)RolePermissions.dashboardAdmin) != 0)
            {
                userRolesBasedPermissions.RoleMask |= (long)RolePermissions.dashboardAdmin;
            }

            return userRolesBasedPermissions;
        }
    }
}
