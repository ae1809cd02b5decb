/*
 * Writes the object returned by InactiveAccountsManager.GetPolicy once, from BeginProcessing,
 * before any pipeline record is handled.
 */
using System.Management.Automation;

using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory;

namespace SybeTix.ArsPowerShellSnapIn.Powershell.Cmdlets
{
    [Cmdlet(VerbsCommon.Get, "MELLEZOInactiveAccountsPolicy")]
    public class GetInactiveAccountsPolicyCmdlet : ParameterizedCmdlet
    {
        protected override void BeginProcessing()
        {
            WriteObject(InactiveAccountsManager.GetPolicy());
        }
    }
}
