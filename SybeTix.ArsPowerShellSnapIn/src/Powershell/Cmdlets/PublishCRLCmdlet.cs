using System.Linq;
using System.Management.Automation;
using Microsoft.Practices.Unity;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.PKI.Commands;
using SybeTix.ArsPowerShellSnapIn.Configuration;
using SybeTix.ArsPowerShellSnapIn.UI;

namespace SybeTix.ArsPowerShellSnapIn.Powershell.Cmdlets
{
    /// <summary>
    /// Publishes revocation lists to the directory, with -WhatIf and -Confirm support.
    /// </summary>
    [Cmdlet(VerbsData.Publish, "MELLEZOCertificateRevocationList", SupportsShouldProcess = true)]
    public class PublishCRLCmdlet : ConnectionAwareCmdlet
    {
        #region Public Parameters
        [Parameter(Mandatory = true, Position = 1, ValueFromPipeline = true)]
        [ValidateNotNullOrEmpty]
        public CertificateRevocationListUI[] CRL
        {
            // Per-record: each pipeline object brings its own revocation lists.
            get { return GetRecordValue<CertificateRevocationListUI[]>(ParameterId.CertificateRevocationList, null); }
            set { Record.Set(ParameterId.CertificateRevocationList, value); }
        }

        [Parameter(Mandatory = true, Position = 0, ValueFromPipelineByPropertyName = true)]
        [ValidateNotNullOrEmpty]
        public string[] CAName
        {
            // Kept in Record, so CA names bound by property name change with each piped object.
            get { return GetRecordValue<string[]>(ParameterId.CAName, null); }
            set { Record.Set(ParameterId.CAName, value); }
        }

        [Parameter(ValueFromPipelineByPropertyName = true)]
        [ValidateNotNullOrEmpty]
        public string Forest
        {
            get { return GetParamValue<string>(ParameterId.Forest, null); }
            set { Parameters.Set(ParameterId.Forest, value); }
        }
        #endregion
        #region Members

        /// <summary>
        /// Reference to unity container.
        /// </summary>
        private IUnityContainer container;

        /// <summary>
        /// The state of the parameter collection that was used to process previous object in the pipeline.
        /// </summary>
        private IParameterCollection state;

        #endregion

        private IUnityContainer GetContainer()
        {
            // Container uses the directory connection, so GetDirectory is reached on first use.
            return container ?? (container = RootConfiguration.GetCertificateAndDirectoryConfig<PublishCRLCommand>(GetDirectory(), CommandRuntime, this, SessionState, MyInvocation));
        }

        #region Base class overrides

        /// <summary>
        /// The BeginProcessing method is called once each time <see cref="System.Management.Automation.Cmdlet"/> is run.
        /// Here we set the state member to the state returned from a pre-processing
        /// by the command service. So it can be passed to the subsequent processing actions.
        /// </summary>
        protected override void BeginProcessing()
        {
            // Uses the same PublishCertificate flag as the certificate publish cmdlet, set before
            // pre-processing.
            Parameters.Set(ParameterId.PublishCertificate, true);
            state = GetContainer().Resolve<ICommandService>().PreProcess(Parameters);
        }

        /// <summary>
        /// The ProcessRecord method is called for every record in the command pipeline.
        /// Here we call the processing of every record by the command service.
        /// </summary>
        protected override void ProcessRecord()
        {
            // State from each record is passed on to the next.
            state = GetContainer().Resolve<ICommandService>().ProcessRecord(Parameters, Record, state);
        }

        /// <summary>
        /// The EndProcessing method is called once at the end of a command.
        /// Here we call the post-processing action on the command service, passing
        /// it the state object returned from pre-processing.
        /// </summary>
        protected override void EndProcessing()
        {
            // Post-processing gets the final state.
            GetContainer().Resolve<ICommandService>().PostProcess(Parameters, state);
        }

        #endregion
    }
}
