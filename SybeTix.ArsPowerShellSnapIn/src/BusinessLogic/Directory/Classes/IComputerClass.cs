/*
 * Exposes a computer's role, DNS host name, location and operating system details as read-only
 * values; ResetAccount is the only member that acts on the object.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.Classes
{
    public interface IComputerClass : ICommonProperties
    {
        ComputerRole ComputerRole { get; }
        string DNSHostName { get; }
        string Location { get; }
        string OperatingSystem { get; }
        string OperatingSystemVersion { get; }
        string OperataingSystemHotfix { get; }
        string OperatingSystemServicePack { get; }

        void ResetAccount();
    }
}
