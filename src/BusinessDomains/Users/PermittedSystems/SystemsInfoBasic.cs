/*
 * Simplest ISystemInfo: keeps the id and name passed to its constructor and never changes them.
 */
namespace Reliable.BusinessDomains.Users.PermittedSystems
{
    public class SystemsInfoBasic : ISystemInfo
    {
        public SystemsInfoBasic(int id, string name)
        {
            Id = id;
            Name = name;
        }

        public int Id { get; }
        public string Name { get; }
    }
}
