/*
 * Holds password port and encoding settings, using the PasswordEncodingMethod enum from
 * System.DirectoryServices.
 */
using System.DirectoryServices;

namespace SybeTix.ArsPowerShellSnapIn.DirectoryAccess
{
    public interface IObjectOptions
    {
        int PasswordPort { get; set; }
        PasswordEncodingMethod PasswordEncoding { get; set; }
    }
}
