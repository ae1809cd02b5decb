/*
 * Cmdlet that only clears ActiveConnection and writes nothing to the pipeline.
 */
namespace SybeTix.ArsPowerShellSnapIn.Commands
{
    using System.Management.Automation;

    [Cmdlet(VerbsCommunications.Disconnect, "MELLEZOService")]
    public class DisconnectCmdlet : AdsiConnectionBasedCmdlet
    {
        protected override void ProcessRecord()
        {
            ActiveConnection = null;
        }
    }
}
