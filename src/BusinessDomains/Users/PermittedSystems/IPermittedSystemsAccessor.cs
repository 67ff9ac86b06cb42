/*
 * Answers by site and user id which systems a user may use, whether one given system is allowed,
 * and whether access is unrestricted.
 */
using System.Collections.Generic;

namespace Reliable.BusinessDomains.Users.PermittedSystems
{
    public interface IPermittedSystemsAccessor
    {
        IEnumerable<ISystemInfo> GetPermittedSystems(int siteId, int userId);
        bool CheckIfUserHasAccessToSystem(int siteId, int userId, int systemId);
        bool CheckUserHasUnrestrictedAccess(int siteId, int userId);
    }
}
