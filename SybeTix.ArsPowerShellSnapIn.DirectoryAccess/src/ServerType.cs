/*
 * Names three server kinds, numbered 0 to 2 in declaration order.
 */
using System.DirectoryServices;

namespace SybeTix.ArsPowerShellSnapIn.DirectoryAccess
{
    public enum ServerType
    {
    	ActiveDirectory,
    	ActiveRoles,
        Adam
    }
}
