/*
 * Exposes a four-part version as separate read-only integers: major, minor, maintenance release
 * and build number.
 */
using System.DirectoryServices;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Classes
{
    public interface IEdsVersionInfoClass
    {
        int EdsvaMajorVersion { get; }
        int EdsvaMinorVersion { get; }
        int EdsvaMaintenanceRelease { get; }
        int EdsvaBuildNumber { get; }
    }
}
