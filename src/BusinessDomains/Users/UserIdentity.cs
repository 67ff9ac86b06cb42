/*
 * Immutable user identity holding the id, user name, site and display name it was built with;
 * super-admin status rests on the user name alone.
 */
using Reliable.BusinessDomains.EnterpriseWebSites;

namespace Reliable.BusinessDomains.Users
{
    public class UserIdentity : IUserIdentity
    {
        public UserIdentity(int id, string userName, SiteIdentity siteIdentity, string displayName)
        {
            Id = id;
            UserName = userName;
            SiteIdentity = siteIdentity;
            DisplayName = displayName;
        }

        public int Id { get; }
        public string UserName { get; }
        public SiteIdentity SiteIdentity { get; }
        public string DisplayName { get; }

        public bool IsSuperAdminUser()
        {
            // Lowering first makes Admin and ADMIN count as well; a null user name would throw
            // here.
            return UserName.ToLower() == "admin";
        }
    }
}
