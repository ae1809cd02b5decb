/*
 * Emits the progress policy from ProgressManager.GetProgressPolicy as one object, written in
 * BeginProcessing before any record is processed.
 */
using System.Management.Automation;

using SybeTix.ArsPowerShellSnapIn.Progress;

namespace SybeTix.ArsPowerShellSnapIn.Powershell.Cmdlets
{
    [Cmdlet(VerbsCommon.Get, "MELLEZOProgressPolicy")]
    public class GetProgressPolicyCmdlet : ParameterizedCmdlet
    {
        protected override void BeginProcessing()
        {
            WriteObject(ProgressManager.GetProgressPolicy());
        }
    }
}
