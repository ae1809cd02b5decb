/*
 * Clears the shared connection by setting ActiveConnection to null; nothing is written to the
 * pipeline and no connection is opened.
 */
using System.Management.Automation;
using SybeTix.ArsPowerShellSnapIn.Data;

namespace SybeTix.ArsPowerShellSnapIn.Cmdlets
{
    [Cmdlet(VerbsCommunications.Disconnect, "MELLEZOService")]
    public class DisconnectCmdlet : AdsiConnectionBasedCmdlet
    {
        protected override void ProcessRecord()
        {
            ActiveConnection = null;
        }
    }
}
