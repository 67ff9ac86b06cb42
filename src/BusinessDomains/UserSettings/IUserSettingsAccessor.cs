/*
 * Contract for per-user settings lookups: finding a user identity by id, by name within a site, or
 * as a site's public user, and reading a user's navigation trees, help file, display name and
 * log-out time.
 */
using System.Collections.Generic;
using Reliable.BusinessDomains.Users;

namespace Reliable.BusinessDomains.UserSettings
{
    public interface IUserSettingsAccessor
    {
        int GetAssignedNavigationTree(IUserIdentity userIdentity);
        IDictionary<string, int> GetAssignedNavigationTreeMap(IUserIdentity userIdentity);
        string GetCustomHelpFile(IUserIdentity userIdentity);
        string GetDisplayName(IUserIdentity userIdentity);
        IUserIdentity GetPublicUsersIdentity(int siteId);
        IUserIdentity GetUserIdentity(int userId);
        IUserIdentity GetUserIdentity(string username, int siteId, string displayName = "");
        int? GetLogOutTime(int userId);
    }
}
