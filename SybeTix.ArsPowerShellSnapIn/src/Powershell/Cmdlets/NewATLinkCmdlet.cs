using System;
using System.Management.Automation;
using Microsoft.Practices.Unity;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.Configuration;
using SybeTix.ArsPowerShellSnapIn.Data;

namespace SybeTix.ArsPowerShellSnapIn.Powershell.Cmdlets
{
    /// <summary>
    /// Creates access template links attached to AD objects.
    /// </summary>
    [Cmdlet(VerbsCommon.New, "QARSAccessTemplateLink", SupportsShouldProcess = true)]
    public class NewATLinkCmdlet : SetATLinkBaseCmdlet
    {
        #region Parameters

        /// <summary>
        /// The Active Directory object to which the access template link is attached
        /// </summary>
        [Parameter(Mandatory = true, ValueFromPipeline = true)]
        [ValidateNotNull]
        [Alias("SecurableObject")]
        public IdentityParameter DirectoryObject
        {
            get
            {
                // The target object comes from the pipeline, so it is stored per record, and null
                // means no object has been bound yet.
                var value = Record.Get(ParameterId.ATLinkSecurableObject);
                return value.IsEmpty ? null : (IdentityParameter)value.Value;
            }
            set
            {
                Record.Set(ParameterId.ATLinkSecurableObject, value);
            }
        }

        /// <summary>
        /// Name of access template link.
        /// </summary>
        [Parameter(Position = 0)]
        [Alias("n")]
        [ValidateNotNullOrEmpty]
        public string Name
        {
            set { Parameters.Set(ParameterId.Name, value); }
        }
        
        /// <summary>
        /// The access template to link to the directory object.
        /// </summary>
        [Parameter(Mandatory = true)]
        [ValidateNotNullOrEmpty]
        public IdentityParameter AccessTemplate
        {
            set { Parameters.Set(ParameterId.ATLinkAccessTemplate, value); }
        }
        
        /// <summary>
        /// The user or group who will receive the access permissions specified by the access template.
        /// </summary>
        [Parameter(Mandatory = true)]
        [ValidateNotNullOrEmpty]
        public IdentityParameter Trustee
        {
            set { Parameters.Set(ParameterId.ATLinkTrustee, value); }
        }
        #endregion

        #region Implementations
        protected override void BeginProcessing()
        {
            // The server requirement is checked before the container configuration is read.
            var requirement = GetContainer().Resolve<IRequirementsValidator>();
            requirement.ActiveRolesServer();
            var configuration = GetContainer().Resolve<IServiceConfiguration>();
            // The Create key is set with a null value, so only its presence matters.
            Parameters.Set(ParameterId.Create, null);
            Parameters.Set(ParameterId.Type, "edsACE");
            Parameters.Set(ParameterId.NamingProperty, "CN");
            // New links are always created in the service's link container, whatever object they
            // are attached to.
            Parameters.Set(ParameterId.ParentContainer, IdentityParameter.FromDN(configuration.ATLinksContainerDN));

            // The command name must match the one used in ProcessRecord and EndProcessing.
            var command = GetContainer().Resolve<ICommand>("Object.Create");
            command.BeginProcessing(Parameters);
        }

        protected override void ProcessRecord()
        {
            // Without Name, each piped object gets a fresh GUID string as its link's name.
            if (Parameters.Get(ParameterId.Name).IsEmpty)
                Record.Set(ParameterId.Name, Guid.NewGuid().ToString());
            var command = GetContainer().Resolve<ICommand>("Object.Create");
            command.ProcessRecord(Record);
        }

        protected override void EndProcessing()
        {
            var command = GetContainer().Resolve<ICommand>("Object.Create");
            command.EndProcessing();
        }
        #endregion
    }

}
