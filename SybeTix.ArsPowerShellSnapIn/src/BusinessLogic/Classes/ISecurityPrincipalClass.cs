/*
 * Gives a principal's SecurityIdentifier and NT account name read-only, while LogonName can be
 * set.
 */
using System.DirectoryServices;
using System.Security.Principal;
using SybeTix.ArsPowerShellSnapIn;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Classes
{
    public interface ISecurityPrincipalClass : ICommonProperties
    {
        SecurityIdentifier Sid { get; }

        string LogonName { get; set; }

        string NTAccountName { get;  }
    }
}
