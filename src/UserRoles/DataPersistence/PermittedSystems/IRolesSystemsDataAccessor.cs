/*
 * Gives, as a query, the systems that a user's roles permit, looked up by user id.
 */
using System.Linq;
using Reliable.BusinessDomains.Users.PermittedSystems;

namespace Reliable.DataPersistence.Users.PermittedSystems
{
    public interface IRolesSystemsDataAccessor
    {
        IQueryable<ISystemInfo> GetRolesPermittedSystemsForUser(int userId);
    }
}
