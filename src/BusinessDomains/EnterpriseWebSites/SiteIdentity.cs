/*
 * Immutable holder of a site's numeric id, set once when constructed.
 */
namespace Reliable.BusinessDomains.EnterpriseWebSites
{
    public class SiteIdentity
    {
        public SiteIdentity(int id)
        {
            Id = id;
        }

        public int Id { get; }
    }
}
