/*
 * Read-only pair of a permission bit mask and an access level.
 */
namespace Reliable.BusinessDomains.Users.Permissions
{
    public interface IEffectiveUserPermissions
    {
        long RoleMask { get; }
        int AccessLevel { get; }
    }
}
