/*
 * Password-related object options: a port number and a System.DirectoryServices password encoding.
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
