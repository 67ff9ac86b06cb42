/*
 * Contract for security questions about a user identity: which systems it may reach, whether its
 * access is restricted, and its effective mask and access level.
 */
using System.Collections.Generic;
using Reliable.BusinessDomains.Users.PermittedSystems;

namespace Reliable.BusinessDomains.Users.Permissions
{
    public interface IUsersSecurityAccessor
    {
        bool CanUserAccessSystem(IUserIdentity userIdentity, int systemId);
        IEffectiveUserPermissions GetEffectiveUserPermissions(IUserIdentity userIdentity);
        ICollection<ISystemInfo> GetPermittedSystemsCollection(IUserIdentity userIdentity);
        bool HasRestrictedSystemAccess(IUserIdentity userIdentity);
    }
}
