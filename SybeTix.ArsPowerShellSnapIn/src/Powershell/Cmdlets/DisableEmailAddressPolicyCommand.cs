/*
 * Cmdlet that turns off the e-mail address policy flag on each identified object by reusing the
 * generic "Object.Set" command from the directory container. BeginProcessing stores
 * EnableEmailAddressPolicy as false in Parameters before handing them over. Each piped identity is
 * then passed on as a record, and EndProcessing completes the command.
 */
namespace SybeTix.ArsPowerShellSnapIn.Powershell.Cmdlets
{
    using System.Collections;
    using System.Management.Automation;
    using Microsoft.Practices.Unity;
    using SybeTix.ArsPowerShellSnapIn.BusinessLogic;
    using SybeTix.ArsPowerShellSnapIn.Configuration;
    using SybeTix.ArsPowerShellSnapIn.Data;

    [Cmdlet(VerbsLifecycle.Disable, "MELLEZOEmailAddressPolicy", SupportsShouldProcess = true)]
    public class DisableEmailAddressPolicyCommand : ConnectionAwareCmdlet
    {
        [Parameter(Position = 0, Mandatory = true, ValueFromPipeline = true), ValidateNotNullOrEmpty]
        public IdentityParameter Identity
        {
            get
            {
                var value = this.Record.Get(ParameterId.TargetIdentity);
                // An empty record slot gives null instead of a failed cast.
                return value.IsEmpty ? null : (IdentityParameter)value.Value;
            }

            set { this.Record.Set(ParameterId.TargetIdentity, value); }
        }

        [Parameter, ValidateNotNullOrEmpty, Alias("ctrl")]
        public Hashtable Control
        {
            set { this.Parameters.Set(ParameterId.Control, value); }
        }

        protected override void BeginProcessing()
        {
            // This must be set before BeginProcessing on the command, because the command receives
            // Parameters only in that call.
            this.Parameters.Set(ParameterId.EnableEmailAddressPolicy, false);
            this.GetContainer().Resolve<ICommand>("Object.Set").BeginProcessing(this.Parameters);
        }

        protected override void ProcessRecord()
        {
            this.GetContainer().Resolve<ICommand>("Object.Set").ProcessRecord(this.Record);
        }

        protected override void EndProcessing()
        {
            this.GetContainer().Resolve<ICommand>("Object.Set").EndProcessing();
        }
    }
}
