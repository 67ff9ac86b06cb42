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

        public bool CanUserAccessSystem(IUserIdentity userId, int systemId)
        {
            if (userId.IsSuperAdminUser()) { return true; }

            return permittedSystemsAccessor.CheckIfUserHasAccessToSystem(userId.SiteIdentity.Id, userId.Id, systemId);
        }

        public IEffectiveUserPermissions GetEffectiveUserPermissions(IUserIdentity userId)
        {
            var appliedRolesSettings = GetAppliedRolesSettings(userId);
            EffectiveUserPermissions basePermissions = GetUserPermissions(userId);

            if (appliedRolesSettings == null || !appliedRolesSettings.Any())
            {
                return basePermissions;
            }

            return GetUserPermissionsFromRoles(appliedRolesSettings, basePermissions);
        }

        public ICollection<ISystemInfo> GetPermittedSystemsCollection(IUserIdentity userId)
        {
            return permittedSystemsAccessor.GetPermittedSystems(userId.SiteIdentity.Id, userId.Id).ToArray();
        }

        public bool HasRestrictedSystemAccess(IUserIdentity userId)
        {
            return !permittedSystemsAccessor.CheckUserHasUnrestrictedAccess(userId.SiteIdentity.Id, userId.Id);
        }

        private EffectiveUserPermissions GetUserPermissionsFromRoles(IList<AppliedRolesSettings> appliedRolesSettings, EffectiveUserPermissions usersBasePermissions)
        {
            EffectiveUserPermissions userRolesBasedPermissions = new EffectiveUserPermissions
            {
                RoleMask = (long)0,
                AccessLevel = 0
            };

            bool infoUserRolesOnly = false;

            foreach (var appliedRolesSetting in appliedRolesSettings)
            {
                infoUserRolesOnly |= ((appliedRolesSetting.RoleMask & (long)RolePermissions.superAdmin) == 0);
                userRolesBasedPermissions.RoleMask |= appliedRolesSetting.RoleMask;

                if (appliedRolesSetting.AccessLevel != null)
                {
                    if (appliedRolesSetting.AccessLevel.Value > userRolesBasedPermissions.AccessLevel)
                    {
                        userRolesBasedPermissions.AccessLevel = appliedRolesSetting.AccessLevel.Value;
                    }
                }
            }

            if(infoUserRolesOnly)
            {
                userRolesBasedPermissions.RoleMask &= ~(long)RolePermissions.superAdmin;
            }

            if ((usersBasePermissions.RoleMask & (long)RolePermissions.dashboardAdmin) != 0)
            {
                userRolesBasedPermissions.RoleMask |= (long)RolePermissions.dashboardAdmin;
            }

            return userRolesBasedPermissions;
        }
    }
}
