// The caller's part: fills the in-memory database, joins the library's classes and calls each query once.
using System;
using System.Collections.Generic;
using System.Linq;
using RCWebViewDBLibrary.Database_Accessors;
using RCWebViewDBLibrary.Models;
using Reliable.BusinessDomains.Users;
using Reliable.BusinessDomains.Users.PermittedSystems;
using Reliable.DataPersistence.Users.Permissions;
using Reliable.DataPersistence.Users.PermittedSystems;
using Reliable.DataPersistence.Users.Roles;
using Reliable.DataPersistence.UsersSettings;

var db = new InMemoryDatabaseAccessor();
db.Insert(new Site { Id = 1, Path = "/north" }, new Site { Id = 2, Path = "/south" });
// Ann carries her own dashboardAdmin RoleMask, help file and log-out time; staff is an Active
// Directory group, and cy, inserted next, belongs to it through GroupId 5.
db.Insert(new Users { Id = 1, UserID = "ann", Name = "Ann Lee", SiteId = 1, HelpURL = "ann.htm", LogOutTime = 30, RoleMask = (long)RolePermissions.dashboardAdmin },
          new Users { Id = 2, UserID = "bob", SiteId = 1 }, new Users { Id = 3, UserID = "admin", SiteId = 1 }, new Users { Id = 4, UserID = "public", SiteId = 2 },
          new Users { Id = 5, UserID = "staff", SiteId = 1, UserType = (int)Users.UserTypes.ActiveDirectoryGroup });
db.Insert(new ActiveDirectoryGroupUser { GroupId = 5, Username = "cy", DisplayName = "Cy Young" });
var active = (long)RolePermissions.isActive;
// Active with forceAllSystems and no systems: the tests expect such a role to make the roles'
// system query come back empty, which RolesPermittedSystems below reads as unrestricted.
var allSystems = new Role { Id = 1, SettingsMask = active | (long)RolePermissions.forceAllSystems };
var twoSystems = new Role { Id = 2, SettingsMask = active | (long)RolePermissions.canAccessAllSite, RoleMask = 64, AccessLevel = 3 };
twoSystems.RoleSystemAccesses.AddRange(new[] { "Billing", "Shipping" }.Select((name, i) => new RoleSystemAccess { Systems = new Systems { Id = i + 1, SystemName = name } }));
var navigation = new Role { Id = 3, SettingsMask = active, RoleMask = 128, NavTree = 12, RowPermissionLevel = (uint)UserItemLoginInfo.RowPermissionLevels.PermissionType.View };
db.Insert(allSystems, twoSystems, navigation);
// The navigation role is Added now while twoSystems keeps the default Added, so navigation is
// ann's newest role; bob gets only allSystems, the rest no role.
db.Insert(new UserRole { UserId = 1, Role = twoSystems }, new UserRole { UserId = 1, Role = navigation, Added = DateTime.Now }, new UserRole { UserId = 2, Role = allSystems });
// These per-site trees feed the site-path map; the tests expect the single tree to come from the
// newest View role instead.
db.Insert(new UserSettings { UserId = 1, SiteId = 1, NavTree = 10 }, new UserSettings { UserId = 1, SiteId = 2, NavTree = 11 });

var context = new UserRolesContext(db);
var settings = new UserSettingsAccessor(context);
var rolesSystems = new UserRolesDataPersistenceFactory().GetRolesSystemsDataAccessor(db);
var security = new UsersSecurityAccessor(context, new RolesPermittedSystems(rolesSystems));
var ann = settings.GetUserIdentity(1);
var permissions = security.GetEffectiveUserPermissions(ann);

// Distinct systems of ann's active roles: Billing and Shipping, as navigation adds none.
Console.WriteLine("ann's systems: " + string.Join(", ", rolesSystems.GetRolesPermittedSystemsForUser(1).Select(system => system.Name)));
// Expected 12 from the navigation role, ahead of her settings' 10 and 11.
Console.WriteLine("ann's navigation tree: " + settings.GetAssignedNavigationTree(ann));
// Each dictionary entry prints as [path, tree], here /north with 10 and /south with 11.
Console.WriteLine("ann's navigation trees: " + string.Join(", ", settings.GetAssignedNavigationTreeMap(ann)));
Console.WriteLine("ann's help file: " + settings.GetCustomHelpFile(ann));
// Bob has no Name, so his UserID shows; the staff group with display name cy resolves to member
// cy's DisplayName.
Console.WriteLine("display names: " + settings.GetDisplayName(ann) + ", " + settings.GetDisplayName(settings.GetUserIdentity(2)) + ", " + settings.GetDisplayName(settings.GetUserIdentity("staff", 1, "cy")));
// Admin is found from any site, giving user 3 of site 1; site 2's public user is 4.
Console.WriteLine("'ADMIN' from site 2: user " + settings.GetUserIdentity("ADMIN", 2).Id + "; site 2's public user: " + settings.GetPublicUsersIdentity(2).Id);
Console.WriteLine("ann's log-out time: " + settings.GetLogOutTime(1));
Console.WriteLine("ann's RoleMask " + permissions.RoleMask + ", AccessLevel " + permissions.AccessLevel);
// Ann's systems are 1 and 2, so 1 is allowed and 3 not; bob's forceAllSystems role leaves him
// unrestricted.
Console.WriteLine("ann may use system 1: " + security.CanUserAccessSystem(ann, 1) + ", system 3: " + security.CanUserAccessSystem(ann, 3) + "; bob restricted: " + security.HasRestrictedSystemAccess(settings.GetUserIdentity(2)));

// The caller's IPermittedSystemsAccessor: answers from the systems that the user's roles permit.
class RolesPermittedSystems : IPermittedSystemsAccessor
{
    private readonly IRolesSystemsDataAccessor rolesSystems;

    public RolesPermittedSystems(IRolesSystemsDataAccessor rolesSystems)
    {
        this.rolesSystems = rolesSystems;
    }

    public IEnumerable<ISystemInfo> GetPermittedSystems(int siteId, int userId)
    {
        // siteId plays no part; a null query becomes an empty sequence, so callers can always
        // enumerate.
        return rolesSystems.GetRolesPermittedSystemsForUser(userId) ?? Enumerable.Empty<ISystemInfo>();
    }

    public bool CheckUserHasUnrestrictedAccess(int siteId, int userId)
    {
        // null?.Any() is null and null == false is false, while an empty set gives false == false,
        // true: only a non-null empty result means unrestricted, so a user with no active role
        // (null) gets no system at all.
        return rolesSystems.GetRolesPermittedSystemsForUser(userId)?.Any() == false;
    }

    public bool CheckIfUserHasAccessToSystem(int siteId, int userId, int systemId)
    {
        // Unrestricted users pass without the list; otherwise the query runs again and the id must
        // be in it.
        return CheckUserHasUnrestrictedAccess(siteId, userId) || GetPermittedSystems(siteId, userId).Any(system => system.Id == systemId);
    }
}
