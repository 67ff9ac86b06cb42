/*
 * Carries one applied role's masks, optional access level and added time; UsersSecurityAccessor
 * merges RoleMask and AccessLevel across a user's roles.
 */
using System;
using Reliable.BusinessDomains.Users;

namespace Reliable.DataPersistence.Users.Permissions
{
    class AppliedRolesSettings
    {
        public int? AccessLevel { get; set; }
        public DateTime Added { get; set; }
        public int RoleId { get; set; }
        public long RoleMask { get; set; }
        public long SettingsMask { get; set; }
    }
}
