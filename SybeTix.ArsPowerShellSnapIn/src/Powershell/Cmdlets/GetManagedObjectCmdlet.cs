using System;
using System.Management.Automation;
using Microsoft.Practices.Unity;
using SybeTix.ArsPowerShellSnapIn.Data;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic;

namespace SybeTix.ArsPowerShellSnapIn.Powershell.Cmdlets
{
    /// <summary>
    /// Retrieves managed objects.
    /// </summary>
    [Cmdlet(VerbsCommon.Get, "MELLEZOManagedObject")]
    public class GetManagedObjectCmdlet : BaseGetCmdlet
    {
        #region Parameters
        /// <summary>
        /// Specifies the directory object to retrieve managed objects for.
        /// </summary>
        [Parameter(Position = 0, Mandatory = true, ValueFromPipeline = true)]
        [ValidateNotNullOrEmpty]
        public new IdentityParameter Identity
        {
            // This hides the base Identity and stores to TargetIdentity instead of Identity, so
            // the command receives the target object under its own key.
            get
            {
                var value = Record.Get(ParameterId.TargetIdentity);
                return value.IsEmpty ? null : (IdentityParameter)value.Value;
            }
            set
            {
                Record.Set(ParameterId.TargetIdentity, value);
            }
        }
        /// <summary>
        /// Specifies the type of object to retrieve. Acceptable values include any directory object classes, such as "user" or "group". 
        /// </summary>
        [Parameter]
        [ValidateNotNullOrEmpty]
        [Alias("ty")]
        public string Type
        {
            set
            {
                Parameters.Set(ParameterId.Type, value);
            }
        }

        /// <summary>
        /// Specifies whether secondary ownership is taken into account.
        /// </summary>
        [Parameter]
        public SwitchParameter ConsiderSecondaryOwnership
        {
            set
            {
                Parameters.Set(ParameterId.ConsiderSecondaryOwnership, value);
            }
        }

        /// <summary>
        /// Specifies whether inherited ownership is taken into account.
        /// </summary>
        [Parameter]
        public SwitchParameter ConsiderInheritedOwnership
        {
            set
            {
                Parameters.Set(ParameterId.ConsiderInheritedOwnership, value);
            }
        }
        #endregion

        #region Implementations
        /// <summary>
        /// Each stage resolves the command by the same name, which relies on the container
        /// returning the same instance, because per-record and end processing depend on what
        /// BeginProcessing received.
        /// </summary>
        protected override void BeginProcessing()
        {
            var command = GetContainer().Resolve<ICommand>("Object.ManagedObject.Get");
            command.BeginProcessing(Parameters);
        }

        protected override void ProcessRecord()
        {
            var command = GetContainer().Resolve<ICommand>("Object.ManagedObject.Get");
            command.ProcessRecord(Record);
        }

        protected override void EndProcessing()
        {
            var command = GetContainer().Resolve<ICommand>("Object.ManagedObject.Get");
            command.EndProcessing();
        }
        #endregion
    }
}
