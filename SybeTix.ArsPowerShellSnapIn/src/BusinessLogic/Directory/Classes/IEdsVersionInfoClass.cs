/*
 * Exposes four int parts of a version: major, minor, maintenance release and build number.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.Classes
{
    public interface IEdsVersionInfoClass
    {
        int EdsvaMajorVersion { get; }
        int EdsvaMinorVersion { get; }
        int EdsvaMaintenanceRelease { get; }
        int EdsvaBuildNumber { get; }
    }
}
