using Microsoft.Practices.Unity;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Management.Automation;

using SybeTix.ArsPowerShellSnapIn.BusinessLogic;
using SybeTix.ArsPowerShellSnapIn.Data;

namespace SybeTix.ArsPowerShellSnapIn.Powershell.Cmdlets
{
    /// <summary>
    /// Creates a computer object. Per-object values (parent, name) go to Record, and shared
    /// settings go to Parameters. Parameters are handed to the create command once in
    /// BeginProcessing. Record is handed over for each pipeline input.
    /// </summary>
    [Cmdlet(VerbsCommon.New, "MELLEZOComputer", SupportsShouldProcess = true)]
    public class NewComputerCmdlet : SetComputerBaseCmdlet
    {
        [ValidateNotNullOrEmpty]
        [Parameter(Mandatory = true, ValueFromPipelineByPropertyName = true)]
        [Alias("OrganizationalUnit", "OU", "Parent")]
        public IdentityParameter ParentContainer
        {
            // The getter never returns the bound value; the parent is only read back from Record.
            get { return null; }
            // Kept in Record rather than Parameters so that each piped object can carry its own
            // parent.
            set { Record.Set(ParameterId.ParentContainer, value); }
        }

        /// <summary>Specifies the computer's common name. You can also refer
        /// to this property by its LDAP display name, cn.</summary>
        [Alias("n")]
        [Parameter(Mandatory = true, Position = 0, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        [ValidateNotNullOrEmpty]
        public string Name
        {
            // Reads from Record, so the value reflects the current pipeline input.
            get { return (string)Record.Get(ParameterId.Name).Value; }
            set { Record.Set(ParameterId.Name, value); }
        }

        /// <summary>
        /// Specifies one or more accounts that can manage the object 
        /// the cmdlet creates.
        /// </summary>
        [Parameter]
        public IdentityParameter[] SecondaryOwner
        {
            // Stored in Parameters, so the same owners apply to every computer created in one
            // pipeline run.
            set { Parameters.Set(ParameterId.SecondaryOwner, value); }
        }

        /// <summary>
        /// Marks the computer as trusted for delegation.
        /// If that option is specified, any service running as the computer can request
        /// a service ticket (ST) for a user to access another service.
        /// </summary>
        [Parameter]
        public SwitchParameter TrustForDelegation
        {
            set { Parameters.Set(ParameterId.TrustForDelegation, (bool)value); }
        }

        protected override void BeginProcessing()
        {
            // Type and naming property are fixed here, so the caller cannot change the object
            // class.
            Parameters.Set(ParameterId.Create, null);//we use key=create, value=null explicitly in order to pass a flag to server that object isn't created yet, but to be
            Parameters.Set(ParameterId.Type, "computer");
            Parameters.Set(ParameterId.NamingProperty, "CN");
            // The create command receives the shared Parameters only once, before any record is
            // processed.
            GetContainer().Resolve<ICommand>("Object.Create").BeginProcessing(Parameters);
        }

        protected override void ProcessRecord()
        {
            GetContainer().Resolve<ICommand>("Object.Create").ProcessRecord(Record);
        }

        protected override void EndProcessing()
        {
            GetContainer().Resolve<ICommand>("Object.Create").EndProcessing();
        }
    }
}
