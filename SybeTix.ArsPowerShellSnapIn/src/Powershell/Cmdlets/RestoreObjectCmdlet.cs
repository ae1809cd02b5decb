/*
 * Restores a deleted directory object through the "Object.Restore" command. Options bound from the
 * command line, RestoreChildren and Control, go into the shared parameter set, which is handed
 * over once in BeginProcessing. Each piped TargetObject is stored in Record and handed over in
 * ProcessRecord, and EndProcessing finishes the run.
 */
using System.Collections;
using System.Management.Automation;

using Microsoft.Practices.Unity;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic;
using Q = SybeTix.ArsPowerShellSnapIn.BusinessLogic.ParameterId;

using SybeTix.ArsPowerShellSnapIn.UI;

namespace SybeTix.ArsPowerShellSnapIn.Powershell.Cmdlets
{
    [Cmdlet(VerbsData.Restore, "MELLEZODeletedObject", SupportsShouldProcess = true)]
    public class RestoreObjectCmdlet : ConnectionAwareCmdlet
    {
        [Parameter(Mandatory = true, ValueFromPipeline = true)]
        [ValidateNotNull]
        public IGenericDirectoryObject TargetObject
        {
            get
            {
                ParameterValue value = Record.Get(Q.TargetObject);
                // Null when the current record holds no object; otherwise the stored value is cast
                // back to the directory object interface.
                return value.IsEmpty ? null : (IGenericDirectoryObject)value.Value;
            }
            set { Record.Set(Q.TargetObject, value); }
        }
        [Parameter]
        public SwitchParameter RestoreChildren
        {
            // Stored only if the switch is given, since PowerShell calls the setter only for bound
            // parameters.
            set { Parameters.Set(Q.RestoreChildren, value); }
        }
        [Parameter]
        [Alias("ctrl")]
        [ValidateNotNullOrEmpty]
        public Hashtable Control
        {
            set { Parameters.Set(Q.Control, value); }
        }
        protected override void BeginProcessing()
        {
            var cmd = GetContainer().Resolve<ICommand>("Object.Restore");
            cmd.BeginProcessing(Parameters);
        }

        protected override void ProcessRecord()
        {
            var cmd = GetContainer().Resolve<ICommand>("Object.Restore");
            cmd.ProcessRecord(Record);
        }

        protected override void EndProcessing()
        {
            var cmd = GetContainer().Resolve<ICommand>("Object.Restore");
            cmd.EndProcessing();
        }
    }
}
