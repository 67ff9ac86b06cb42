/*
 * Holds a combined role bit mask and access level, which UsersSecurityAccessor returns as a user's
 * effective permissions.
 */
using Reliable.BusinessDomains.Users.Permissions;

namespace Reliable.DataPersistence.Users.Permissions
{
    public class EffectiveUserPermissions : IEffectiveUserPermissions
    {
        public long RoleMask {get; set;}
        public int AccessLevel { get; set; }
    }
}
