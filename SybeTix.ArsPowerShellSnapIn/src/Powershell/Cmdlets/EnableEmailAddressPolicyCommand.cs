/*
 * Cmdlet that switches on the e-mail address policy flag for each identified object, delegating to
 * the "Object.Set" command resolved from the directory container. Before that command starts,
 * BeginProcessing puts EnableEmailAddressPolicy as true into Parameters. Every piped identity is
 * then handed over as a record, and EndProcessing finishes the run.
 */
namespace SybeTix.ArsPowerShellSnapIn.Powershell.Cmdlets
{
    using System.Collections;
    using System.Management.Automation;
    using Microsoft.Practices.Unity;
    using SybeTix.ArsPowerShellSnapIn.BusinessLogic;
    using SybeTix.ArsPowerShellSnapIn.Configuration;
    using SybeTix.ArsPowerShellSnapIn.Data;

    [Cmdlet(VerbsLifecycle.Enable, "MELLEZOEmailAddressPolicy", SupportsShouldProcess = true)]
    public class EnableEmailAddressPolicyCommand : ConnectionAwareCmdlet
    {
        #region Cmdlet parameters

        [ValidateNotNullOrEmpty, Parameter(Position = 0, Mandatory = true, ValueFromPipeline = true)]
        public IdentityParameter Identity
        {
            get
            {
                var value = this.Record.Get(ParameterId.TargetIdentity);
                // A record with no identity yields null rather than attempting the cast.
                return value.IsEmpty ? null : (IdentityParameter)value.Value;
            }

            set { this.Record.Set(ParameterId.TargetIdentity, value); }
        }

        [ValidateNotNullOrEmpty, Parameter, Alias("ctrl")]
        public Hashtable Control
        {
            set { this.Parameters.Set(ParameterId.Control, value); }
        }
        #endregion

        protected override void BeginProcessing()
        {
            // This flag is the only difference from the disable cmdlet, and it has to be in
            // Parameters before they are passed on in the next call.
            this.Parameters.Set(ParameterId.EnableEmailAddressPolicy, true);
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
