/*
 * Contract for who a user is: id, site, display name, and whether the user is a super admin.
 */
using Reliable.BusinessDomains.EnterpriseWebSites;

namespace Reliable.BusinessDomains.Users
{
    public interface IUserIdentity
    {
        int Id { get; }
        SiteIdentity SiteIdentity { get; }
        string DisplayName { get; }
        bool IsSuperAdminUser();
    }
}
