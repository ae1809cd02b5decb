/*
 * Declares an empty public class that has only a parameterless constructor, which does nothing.
 */
using System.Management.Automation;
using System.Security.Principal;
using System.DirectoryServices;

namespace SybeTix.ArsPowerShellSnapIn
{
    public  class AdsiConnection
    {
        public AdsiConnection()
        { }
    }
}
