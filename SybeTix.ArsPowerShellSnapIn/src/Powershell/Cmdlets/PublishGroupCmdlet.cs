/*
 * Two cmdlets publish and unpublish groups through the shared "Object.Set" command. Both put each
 * piped group identity into Record and the bound options into Parameters, run the
 * ActiveRolesServer requirements check, fix the object type to group and set the Published flag,
 * then start the command with Parameters, pass Record to it per item and end it. They differ in
 * the flag value and in the keyword and approval options that only publishing offers.
 */
using Microsoft.Practices.Unity;
using System.Collections;
using System.Management.Automation;

using SybeTix.ArsPowerShellSnapIn.BusinessLogic;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters;
using SybeTix.ArsPowerShellSnapIn.Data;

namespace SybeTix.ArsPowerShellSnapIn.Powershell.Cmdlets
{
    [Cmdlet(VerbsData.Publish, "QARSGroup", SupportsShouldProcess = true)]
    public class PublishGroupCmdlet : ConnectionAwareCmdlet
    {
        [Parameter(Position = 0, Mandatory = true, ValueFromPipeline = true), ValidateNotNullOrEmpty]
        public IdentityParameter Identity
        {
            get
            {
                // Returns null when the Record slot is empty instead of casting an absent value.
                ParameterValue result = Record.Get(ParameterId.TargetIdentity);
                return !result.IsEmpty ? (IdentityParameter)result.Value : null;
            }
            // Pipeline-bound, so PowerShell sets it before each ProcessRecord and the identity
            // travels in Record rather than in the Parameters passed at BeginProcessing.
            set { Record.Set(ParameterId.TargetIdentity, value); }
        }
        
        [Parameter, Alias("ctrl"), ValidateNotNullOrEmpty]
        public Hashtable Control
        {
            set { Parameters.Set(ParameterId.Control, value); }
        }
        
        [Parameter]
        public UpdateStringParameter[] Keywords
        {
            set { Parameters.Set(ParameterId.Keywords, value); }
        }
        
        /// <summary>
        /// The setter runs only when the option is given, so an omitted option leaves no entry,
        /// while an explicit false is stored as false.
        /// </summary>
        [Parameter]
        public bool RequireManagerApproval
        {
            set { Parameters.Set(ParameterId.RequireManagerApproval, value); }
        }
        
        [Parameter]
        public bool RequireSecondaryOwnerApproval
        {
            set { Parameters.Set(ParameterId.RequireSecondaryOwnerApproval, value); }
        }

        protected override void BeginProcessing()
        {
            GetContainer().Resolve<IRequirementsValidator>().ActiveRolesServer();
            // Type and Published are set after binding and after the check, so the command always
            // receives the group type and a true flag; no parameter can override them.
            Parameters.Set(ParameterId.Type, new[] { "group" });
            Parameters.Set(ParameterId.Published, true);
            GetContainer().Resolve<ICommand>("Object.Set").BeginProcessing(Parameters);
        }
        
        protected override void ProcessRecord()
        {
            GetContainer().Resolve<ICommand>("Object.Set").ProcessRecord(Record);
        }
        
        protected override void EndProcessing()
        {
            GetContainer().Resolve<ICommand>("Object.Set").EndProcessing();
        }
    }

    [Cmdlet(VerbsData.Unpublish, "QARSGroup", SupportsShouldProcess = true)]
    public class UnpublishGroupCmdlet : ConnectionAwareCmdlet
    {
        [Parameter(Position = 0, Mandatory = true, ValueFromPipeline = true), ValidateNotNullOrEmpty]
        public IdentityParameter Identity
        {
            get
            {
                ParameterValue result = Record.Get(ParameterId.TargetIdentity);
                return !result.IsEmpty ? (IdentityParameter)result.Value : null;
            }
            set { Record.Set(ParameterId.TargetIdentity, value); }
        }
        
        [Parameter, Alias("ctrl"), ValidateNotNullOrEmpty]
        public Hashtable Control
        {
            set { Parameters.Set(ParameterId.Control, value); }
        }
        
        protected override void BeginProcessing()
        {
            GetContainer().Resolve<IRequirementsValidator>().ActiveRolesServer();
            Parameters.Set(ParameterId.Type, new[] { "group" });
            // Same steps as publishing, except that the flag is false.
            Parameters.Set(ParameterId.Published, false);
            GetContainer().Resolve<ICommand>("Object.Set").BeginProcessing(Parameters);
        }
        
        protected override void ProcessRecord()
        {
            GetContainer().Resolve<ICommand>("Object.Set").ProcessRecord(Record);
        }
        
        protected override void EndProcessing()
        {
            GetContainer().Resolve<ICommand>("Object.Set").EndProcessing();
        }
    }
}
