using System.Collections.Generic;
using Reliable.BusinessDomains.Users.PermittedSystems;

namespace Reliable.BusinessDomains.Users.Permissions
{
    public interface IUsersSecurityAccessor
    {
        bool CanUserAccessSystem(IUserIdentity userId, int systemId);
        IEffectiveUserPermissions GetEffectiveUserPermissions(IUserIdentity userId);
        ICollection<ISystemInfo> GetPermittedSystemsCollection(IUserIdentity userId);
        bool HasRestrictedSystemAccess(IUserIdentity userId);
    }
}
