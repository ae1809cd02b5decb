using Microsoft.Practices.Unity;
using System;
using System.Management.Automation;

using SybeTix.ArsPowerShellSnapIn.BusinessLogic;
using SybeTix.ArsPowerShellSnapIn.Data;

namespace SybeTix.ArsPowerShellSnapIn.Powershell.Cmdlets
{
    /// <summary>
    /// Creates an object of any class the caller names with Type. No defaults are applied, so only
    /// the bound values reach the create command.
    /// </summary>
    [Cmdlet(VerbsCommon.New, "MELLEZOObject", SupportsShouldProcess = true)]
    public class NewObjectCmdlet : SetObjectBaseCmdlet
    {
        [ValidateNotNullOrEmpty]
        [Parameter(Mandatory = true, ValueFromPipelineByPropertyName = true)]
        [Alias("OrganizationalUnit", "OU", "Parent")]
        public IdentityParameter ParentContainer
        {
            // The getter never returns the bound value; the parent lives in Record for each
            // pipeline input.
            get { return null; }
            set { Record.Set(ParameterId.ParentContainer, value); }
        }

        /// <summary>Specifies the object's common name. You can also refer
        /// to this property by its LDAP display name, cn.</summary>
        [Parameter(Mandatory = true, Position = 0, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        [ValidateNotNullOrEmpty]
        [Alias("n")]
        public string Name
        {
            get { return (string)Record.Get(ParameterId.Name).Value; }
            set { Record.Set(ParameterId.Name, value); }
        }
        
        /// <summary>Specifies an object type.</summary>
        [Parameter(Mandatory = true)]
        [Alias("ty")]
        [ValidateNotNullOrEmpty]
        public string Type
        {
            // The class name comes only from the caller, unlike the computer and group cmdlets,
            // which fix it.
            set { Parameters.Set(ParameterId.Type, value); }
        }

        /// <summary>Specifies the naming property of an object.</summary>
        [Parameter]
        [Alias("np")]
        [ValidateNotNullOrEmpty]
        public string NamingProperty
        {
            // When not given, no naming property is set here. This differs from the other creation
            // cmdlets, which set CN.
            set { Parameters.Set(ParameterId.NamingProperty, value); }
        }

        protected override void BeginProcessing()
        {
            Parameters.Set(ParameterId.Create, null);//we use key=create, value=null explicitly in order to pass a flag to server that object isn't created yet, but to be
            // Only the Create flag is added before handing Parameters to the create command; Type
            // and NamingProperty come solely from binding.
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
