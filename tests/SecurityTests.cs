/*
 * xUnit tests that fill an in-memory database, then check the settings accessor, the security
 * accessor and the roles-systems query against expected values. Assign creates a role with the
 * next id and links it to a user on a given Added day; Settings and Security build new accessors
 * on each read, so they see every row inserted before. FakePermittedSystems answers from the site
 * and user ids it receives.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RCWebViewDBLibrary.Database_Accessors;
using RCWebViewDBLibrary.Models;
using Reliable.BusinessDomains.EnterpriseWebSites;
using Reliable.BusinessDomains.Users;
using Reliable.BusinessDomains.Users.PermittedSystems;
using Reliable.DataPersistence.Users.Permissions;
using Reliable.DataPersistence.Users.Roles;
using Reliable.DataPersistence.UsersSettings;
using Xunit;

public class SecurityTests
{
    const long Active = (long)RolePermissions.isActive, AllSite = (long)RolePermissions.canAccessAllSite;
    const long SuperAdmin = (long)RolePermissions.superAdmin, Dashboard = (long)RolePermissions.dashboardAdmin;
    const uint View = (uint)UserItemLoginInfo.RowPermissionLevels.PermissionType.View;

    /// <summary>
    /// xUnit builds a new instance per test, so tables start empty and role ids from 1.
    /// </summary>
    readonly InMemoryDatabaseAccessor db = new InMemoryDatabaseAccessor();
    int roles;
    UserSettingsAccessor Settings => new UserSettingsAccessor(new UserRolesContext(db));
    UsersSecurityAccessor Security => new UsersSecurityAccessor(new UserRolesContext(db), new FakePermittedSystems());
    /// <summary>
    /// Every identity sits in site 3, which the fake's answers depend on.
    /// </summary>
    static UserIdentity User(int id, string name = "user", string displayName = "") => new UserIdentity(id, name, new SiteIdentity(3), displayName);

    void Assign(int userId, long settings, int day = 1, long mask = 0, int? access = null, int? navTree = null, uint rows = 0, params int[] systems)
    {
        var role = new Role { Id = ++roles, SettingsMask = settings, RoleMask = mask, AccessLevel = access, NavTree = navTree, RowPermissionLevel = rows };
        role.RoleSystemAccesses.AddRange(systems.Select(id => new RoleSystemAccess { Systems = new Systems { Id = id, SystemName = "s" + id } }));
        db.Insert(role);
        db.Insert(new UserRole { UserId = userId, Role = role, Added = new DateTime(2026, 1, day) });
    }

    [Fact]
    public void RolesPermittedSystems_NullEmptyOrEachSystemOnce()
    {
        // User 1's role lacks isActive; user 2 has a forceAllSystems role beside one with system
        // 1; user 3 has systems 1 and 2 over active roles, 3 on an inactive one.
        Assign(1, AllSite, systems: 1);
        Assign(2, Active | (long)RolePermissions.forceAllSystems);
        Assign(2, Active | AllSite, systems: 1);
        Assign(3, Active | AllSite, systems: new[] { 1, 2 });
        Assign(3, Active | AllSite, systems: 2);
        Assign(3, AllSite, systems: 3);
        var accessor = new UserRolesDataPersistenceFactory().GetRolesSystemsDataAccessor(db);

        // Expected: null without an active role, empty once a forceAllSystems role applies even
        // beside a role with systems, else each active role's system once.
        Assert.Null(accessor.GetRolesPermittedSystemsForUser(1));
        Assert.Empty(accessor.GetRolesPermittedSystemsForUser(2));
        Assert.Equal(new[] { "s1", "s2" }, accessor.GetRolesPermittedSystemsForUser(3).Select(system => system.Name).OrderBy(name => name));
    }

    [Fact]
    public void NavigationTree_NewestViewRoleElseOwnSettingElseZero()
    {
        // User 1's newest role (day 3) lacks View, so day 2's tree 5 beats day 1's 6 and setting
        // 8; user 2 has no View role and gets setting 9; user 3 gets 0.
        Assign(1, Active, day: 3, navTree: 7);
        Assign(1, Active, day: 2, navTree: 5, rows: View);
        Assign(1, Active, day: 1, navTree: 6, rows: View);
        Assign(2, Active, navTree: 7);
        db.Insert(new UserSettings { UserId = 1, NavTree = 8 }, new UserSettings { UserId = 2, NavTree = 9 });

        Assert.Equal(new[] { 5, 9, 0 }, new[] { 1, 2, 3 }.Select(id => Settings.GetAssignedNavigationTree(User(id))));
    }

    [Fact]
    public void NavigationTreeMap_SitePathToNavTree()
    {
        db.Insert(new Site { Id = 1, Path = "/a" }, new Site { Id = 2, Path = "/b" });
        // Only user 1's rows with a NavTree count: his site-2 row has none and the 6 belongs to
        // user 0, so only /a maps.
        db.Insert(new UserSettings { UserId = 1, SiteId = 1, NavTree = 5 }, new UserSettings { UserId = 1, SiteId = 2 }, new UserSettings { SiteId = 2, NavTree = 6 });

        Assert.Equal(new Dictionary<string, int> { ["/a"] = 5 }, Settings.GetAssignedNavigationTreeMap(User(1)));
    }

    [Fact]
    public void CustomHelpFile_UsersHelpUrl()
    {
        db.Insert(new Users { Id = 1, HelpURL = "a.htm" }, new Users { HelpURL = "b.htm" });
        Assert.Equal("a.htm", Settings.GetCustomHelpFile(User(1)));
    }

    [Fact]
    public void LogOutTime_UsersLogOutTime()
    {
        db.Insert(new Users { LogOutTime = 60 }, new Users { Id = 1, LogOutTime = 30 });
        Assert.Equal(30, Settings.GetLogOutTime(1));
    }

    [Fact]
    public void DisplayName_NameElseUserIdElseGroupMemberElseEmpty()
    {
        // Expected in order: Name, else UserID, else for group user 3 member cy's DisplayName,
        // reached through the identity's display name cy, else empty for unknown user 4.
        db.Insert(new Users { Id = 1, UserID = "ann", Name = "Ann" }, new Users { Id = 2, UserID = "bob" }, new Users { Id = 3, UserType = (int)Users.UserTypes.ActiveDirectoryGroup });
        db.Insert(new ActiveDirectoryGroupUser { GroupId = 3, Username = "di" }, new ActiveDirectoryGroupUser { GroupId = 3, Username = "cy", DisplayName = "Cy" });

        Assert.Equal(new[] { "Ann", "bob", "Cy", "" }, new[] { User(1), User(2), User(3, "staff", "cy"), User(4) }.Select(Settings.GetDisplayName));
    }

    [Fact]
    public void UserIdentity_ByIdByNameInItsSiteAdminFromAnySiteAndPublic()
    {
        db.Insert(new Users { Id = 1, UserID = "Ann", SiteId = 1 }, new Users { Id = 2, UserID = "admin", SiteId = 1 },
                  new Users { Id = 3, UserID = "public", SiteId = 1 }, new Users { Id = 4, UserID = "public", SiteId = 2 });

        var byId = Settings.GetUserIdentity(1);
        // ANN finds UserID Ann, as case is ignored, and the display name passed in becomes the
        // identity's.
        var byName = Settings.GetUserIdentity("ANN", 1, "Ann Lee");
        Assert.Equal(new object[] { 1, "Ann", 1, "Ann Lee" }, new object[] { byId.SiteIdentity.Id, byId.DisplayName, byName.Id, byName.DisplayName });
        // Names are sought only in the given site, except admin: Admin from site 2 finds user 2 of
        // site 1; site 2's public user is 4, not site 1's 3.
        Assert.Null(Settings.GetUserIdentity("ann", 2));
        Assert.Equal(new[] { 2, 4 }, new[] { Settings.GetUserIdentity("Admin", 2).Id, Settings.GetPublicUsersIdentity(2).Id });
    }

    [Fact]
    public void EffectivePermissions_OwnWithoutActiveRoleElseRolesJoined()
    {
        db.Insert(new Users { Id = 1, RoleMask = SuperAdmin | Dashboard, AccessLevel = 2 }, new Users { Id = 2, RoleMask = Dashboard, AccessLevel = 9 });
        Assign(1, 0, mask: 64, access: 9);
        Assign(2, Active, mask: SuperAdmin | 32, access: 3);
        Assign(2, Active, mask: 64, access: 5);
        Assign(3, Active, mask: SuperAdmin | 32, access: 4);

        // User 1's only role is inactive, so own 3 and 2; user 2 joins own Dashboard with the
        // roles' 32 and 64 but not their SuperAdmin, access 5 of 3 and 5; user 3, with no Users
        // row, takes SuperAdmin|32 and 4.
        Assert.Equal(new[] { SuperAdmin | Dashboard, 2, Dashboard | 96, 5, SuperAdmin | 32, 4 },
                     new[] { 1, 2, 3 }.Select(id => Security.GetEffectiveUserPermissions(User(id))).SelectMany(p => new[] { p.RoleMask, p.AccessLevel }));
    }

    [Fact]
    public void SystemAccess_SuperAdminEverySystemOthersAsTheAccessorAnswers()
    {
        var admin = User(1, "Admin");
        // Admin reaches system 99 though the fake allows only 31 for user 1; user 2 gets 32 =
        // 3*10+2 but not 99, and is restricted since the fake frees only user 1.
        Assert.Equal(new[] { true, true, false, true, false }, new[] { Security.CanUserAccessSystem(admin, 99), Security.CanUserAccessSystem(User(2), 32),
                     Security.CanUserAccessSystem(User(2), 99), Security.HasRestrictedSystemAccess(User(2)), Security.HasRestrictedSystemAccess(admin) });
        Assert.Equal(new[] { 3, 2 }, Security.GetPermittedSystemsCollection(User(2)).Select(system => system.Id));
    }

    class FakePermittedSystems : IPermittedSystemsAccessor
    {
        public IEnumerable<ISystemInfo> GetPermittedSystems(int siteId, int userId) => new[] { new SystemsInfoBasic(siteId, ""), new SystemsInfoBasic(userId, "") };
        public bool CheckIfUserHasAccessToSystem(int siteId, int userId, int systemId) => systemId == siteId * 10 + userId;
        public bool CheckUserHasUnrestrictedAccess(int siteId, int userId) => userId == 1;
    }
}
