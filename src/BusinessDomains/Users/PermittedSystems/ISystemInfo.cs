/*
 * Read-only description of a system: its numeric id and its name.
 */
namespace Reliable.BusinessDomains.Users.PermittedSystems
{
    public interface ISystemInfo
    {
        int Id { get; }
        string Name { get; }
    }
}
