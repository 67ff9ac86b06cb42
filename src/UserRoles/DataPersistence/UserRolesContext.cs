/*
 * Exposes the role-related tables as IQueryable properties, each getter calling GetTable on the
 * database accessor at every read. UserRolesAccessor queries UserRoles through it.
 */
using RCWebViewDBLibrary.Database_Accessors;
using RCWebViewDBLibrary.Models;
using System.Linq;

namespace Reliable.DataPersistence.Users.Roles
{
    public class UserRolesContext
    {
        private readonly IDatabaseAccessor databaseAccessor;

        public UserRolesContext(IDatabaseAccessor databaseAccessor)
        {
            this.databaseAccessor = databaseAccessor;
        }

        public IQueryable<ActiveDirectoryGroupUser> ActiveDirectoryGroupUsers
        {
            get { return databaseAccessor.GetTable<ActiveDirectoryGroupUser>(); }
        }

        public IQueryable<Role> Roles
        {
            get { return databaseAccessor.GetTable<Role>(); }
        }

        public IQueryable<Site> Sites
        {
            get { return databaseAccessor.GetTable<Site>(); }
        }

        public IQueryable<UserRole> UserRoles
        {
            get { return databaseAccessor.GetTable<UserRole>(); }
        }

        /// <summary>
        /// The full name is needed because a bare Users here would resolve to the
        /// Reliable.DataPersistence.Users namespace.
        /// </summary>
        public IQueryable<RCWebViewDBLibrary.Models.Users> Users
        {
            get { return databaseAccessor.GetTable<RCWebViewDBLibrary.Models.Users>(); }
        }

        public IQueryable<UserSettings> UserSettings
        {
            get { return databaseAccessor.GetTable<UserSettings>(); }
        }
    }
}
