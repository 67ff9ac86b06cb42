/*
 * Builds a roles-and-systems accessor backed by a new UserRolesContext wrapped around the given
 * database accessor.
 */
using Reliable.DataPersistence.Users.PermittedSystems;
using RCWebViewDBLibrary.Database_Accessors;

namespace Reliable.DataPersistence.Users.Roles
{
    public class UserRolesDataPersistenceFactory
    {
        public IRolesSystemsDataAccessor GetRolesSystemsDataAccessor(IDatabaseAccessor databaseAccessor)
        {
            return new UserRolesAccessor(new UserRolesContext(databaseAccessor));
        }
    }
}
