/*
 * Reads per-user settings and identities from the roles database context using LINQ queries. Each
 * method filters by a user id, or by a username and site, and projects a single value, a site-path
 * map or a UserIdentity. Most methods return a default such as 0, null or an empty string when no
 * row matches. The navigation tree lookup checks the user's role assignments before falling back
 * to the user's own settings row. All queries share the one injected context.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Reliable.BusinessDomains.UserSettings;
using Reliable.BusinessDomains.Users;
using Reliable.DataPersistence.Users.Roles;
using RCWebViewDBLibrary.Models;

namespace Reliable.DataPersistence.UsersSettings
{
    public class UserSettingsAccessor : IUserSettingsAccessor
    {
        private readonly UserRolesContext databaseContext;

        public UserSettingsAccessor(UserRolesContext databaseContext)
        {
            this.databaseContext = databaseContext;
        }

        public int GetAssignedNavigationTree(IUserIdentity userIdentity)
        {
            // Joins roles to the user's role assignments and orders them by assignment time,
            // newest first.
            var applicableRoles = databaseContext.Roles.Join(
                                                        databaseContext.UserRoles,
                                                        role => role.Id,
                                                        rolemap => rolemap.RoleId,
                                                        (role, rolemap) => new { role = role, rolemap = rolemap })
                                                        .Where(h => h.rolemap.UserId == userIdentity.Id)
                                                        .OrderByDescending(h => h.rolemap.Added)
                                                        .Select(h => new RoleData(h.role))
                                                        .ToList();
            applicableRoles = UserItemLoginInfo.GetAppliedRoles(applicableRoles, (uint)UserItemLoginInfo.RowPermissionLevels.PermissionType.View);
            if (applicableRoles.Any())
                return applicableRoles.FirstOrDefault()?.LoginInfo?.NavTree ?? 0;

            // NavTree is nullable, so a missing row and a null column both come back as null and
            // become 0.
            return databaseContext.UserSettings.Where(settings => settings.UserId == userIdentity.Id).Select(settings => settings.NavTree).FirstOrDefault() ?? 0;
        }

        public IDictionary<string, int> GetAssignedNavigationTreeMap(IUserIdentity userIdentity)
        {
            // Only rows that have both a site and a tree are kept, so ".Value" cannot fail here;
            // two rows for the same site path would make ToDictionary throw.
            return databaseContext.UserSettings.Where(settings => settings.UserId == userIdentity.Id && settings.SiteId != null && settings.NavTree != null).
                                               Join(databaseContext.Sites,
                                                    settings => settings.SiteId.Value, site => site.Id,
                                                    (settings, site) => new { site.Path, Value = settings.NavTree.Value }).
                                               ToDictionary(item => item.Path, item => item.Value);
        }

        public string GetCustomHelpFile(IUserIdentity userIdentity)
        {
            // Null when the user does not exist or has no help URL.
            return databaseContext.Users.Where(user => user.Id == userIdentity.Id).Select(user => user.HelpURL).FirstOrDefault();
        }

        public string GetDisplayName(IUserIdentity userIdentity)
        {
            var user = databaseContext.Users.Where(u => u.Id == userIdentity.Id).FirstOrDefault();
            if (user == null)
                return string.Empty;

            // Falls back to the login id when no name is stored.
            var result = !string.IsNullOrEmpty(user.Name) ? user.Name : user.UserID;
            if (user.UserType != null && user.UserType == (int)RCWebViewDBLibrary.Models.Users.UserTypes.ActiveDirectoryGroup)
            {
                // For an Active Directory group account, the group member is matched by the
                // identity's DisplayName used as a username; with no match the result becomes null
                // rather than the fallback name.
                result = databaseContext.ActiveDirectoryGroupUsers.Where(groupUser => groupUser.GroupId == userIdentity.Id && groupUser.Username == userIdentity.DisplayName).Select(groupUser => groupUser.DisplayName).FirstOrDefault();
            }

            return result;
        }

        public IUserIdentity GetPublicUsersIdentity(int siteId)
        {
            // Finds the account whose login id is "public" within the given site; its login id
            // also serves as the display name.
            return databaseContext.Users.Where(user => user.SiteId == siteId && user.UserID == "public").Select(user => new UserIdentity(user.Id, user.UserID, new Reliable.BusinessDomains.EnterpriseWebSites.SiteIdentity(siteId), user.UserID)).FirstOrDefault();
        }

        public IUserIdentity GetUserIdentity(int userId)
        {
            // A user with no site gets a SiteIdentity of 0.
            return databaseContext.Users.Where(user => user.Id == userId).Select(user => new UserIdentity(userId, user.UserID, new Reliable.BusinessDomains.EnterpriseWebSites.SiteIdentity(user.SiteId ?? 0), user.UserID)).FirstOrDefault();
        }

        public IUserIdentity GetUserIdentity(string username, int siteId, string displayName = "")
        {
            // Usernames are compared case-insensitively; "admin" matches regardless of site, so
            // the first matching row is returned if several exist.
            return databaseContext.Users.Where(user => user.UserID.ToLower() == username.ToLower() && (username.ToLower() == "admin" || user.SiteId == siteId)).Select(user => new UserIdentity(user.Id, user.UserID, new Reliable.BusinessDomains.EnterpriseWebSites.SiteIdentity(user.SiteId ?? 0), displayName)).FirstOrDefault();
        }

        public int? GetLogOutTime(int userId)
        {
            // Null both when the user is missing and when no logout time is set.
            return databaseContext.Users.Where(user => user.Id == userId).Select(user => user.LogOutTime).FirstOrDefault();
        }
    }
}
