/*
 * Bit flags for role and settings masks; each value is one bit, so they combine with |.
 */
using System;

namespace Reliable.BusinessDomains.Users
{
    [Flags]
    public enum RolePermissions : long
    {
        superAdmin = 1,
        dashboardAdmin = 2,
        isActive = 4,
        forceAllSystems = 8,
        canAccessAllSite = 16
    }
}
