/*
 * Exposes a principal's SID and NT account name as read-only values, with LogonName as the one
 * settable member.
 */
using System.Security.Principal;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.Classes
{
    public interface ISecurityPrincipalClass : ICommonProperties
    {
        SecurityIdentifier Sid { get; }
        string LogonName { get; set; }
        string NTAccountName { get; }
    }
}
