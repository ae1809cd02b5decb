/*
 * Writes the log status that LogManager.GetLogStatus builds from the current session state, once,
 * from BeginProcessing.
 */
using System.Management.Automation;

using SybeTix.ArsPowerShellSnapIn.Logging;

namespace SybeTix.ArsPowerShellSnapIn.Powershell.Cmdlets
{
    [Cmdlet(VerbsCommon.Get, "MELLEZODiagnosticLogStatus")]
    public class GetLogStatusCmdlet : ParameterizedCmdlet
    {
        protected override void BeginProcessing()
        {
            WriteObject(LogManager.GetLogStatus(SessionState));
        }
    }
}
