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
    /// Publishes certificates to the directory; ShouldProcess support allows -WhatIf and -Confirm.
    /// </summary>
    [Cmdlet(VerbsData.Publish, "MELLEZOCertificate", SupportsShouldProcess = true)]
    public class PublishCertificateCmdlet : ConnectionAwareCmdlet
    {
        #region Public Parameters

        [Parameter(Mandatory = true, Position = 1, ValueFromPipeline = true)]
        [ValidateNotNullOrEmpty]
        public X509CertificateUI[] Certificate
        {
            // Per-record: a new certificate array comes with each pipeline object.
            get { return GetRecordValue<X509CertificateUI[]>(ParameterId.Certificate, null); }
            set { Record.Set(ParameterId.Certificate, value); }
        }

        [Parameter(Mandatory = true, Position = 0, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        [ValidateNotNullOrEmpty]
        public CAContainerType[] Container
        {
            // Stored run-wide although it can come from the pipeline, so a later bound value
            // overwrites the earlier one in Parameters.
            get { return GetParamValue<CAContainerType[]>(ParameterId.CAContainer, null);  }
            set { Parameters.Set(ParameterId.CAContainer, value); }
        }

        [Parameter(ValueFromPipelineByPropertyName = true)]
        [ValidateNotNullOrEmpty]
        public string Forest
        {
            get { return GetParamValue<string>(ParameterId.Forest, null); }
            set { Parameters.Set(ParameterId.Forest, value); }
        }
        #endregion

        #region Public parameters

        /// <summary>
        /// Command switch that allows publishing cross-certificate.
        /// </summary>
        [Parameter()]
        public SwitchParameter CrossCertificate
        {
            // Off unless -CrossCertificate is passed.
            get { return GetParamValue<SwitchParameter>(ParameterId.CrossCertificate, new SwitchParameter(false)); }
            set { Parameters.Set(ParameterId.CrossCertificate, (bool)value); }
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
            // Unlike the local-store cmdlets, the container also gets the directory connection
            // from GetDirectory and this cmdlet instance.
            return container ??(container = RootConfiguration.GetCertificateAndDirectoryConfig<PublishCertificateCommand>(GetDirectory(), CommandRuntime, this, SessionState, MyInvocation));
        }
        
        #region Base class overrides

        /// <summary>
        /// The BeginProcessing method is called once each time <see cref="System.Management.Automation.Cmdlet"/> is run.
        /// Here we set the state member to the state returned from a pre-processing
        /// by the command service. So it can be passed to the subsequent processing actions.
        /// </summary>
        protected override void BeginProcessing()
        {
            // Set before pre-processing so the command service sees the flag from its first step.
            Parameters.Set(ParameterId.PublishCertificate, true);
            // The returned state seeds the first ProcessRecord call.
            state = GetContainer().Resolve<ICommandService>().PreProcess(Parameters);
        }

        /// <summary>
        /// The ProcessRecord method is called for every record in the command pipeline.
        /// Here we call the processing of every record by the command service.
        /// </summary>
        protected override void ProcessRecord()
        {
            // Threads the state through each piped certificate batch.
            state = GetContainer().Resolve<ICommandService>().ProcessRecord(Parameters, Record, state);
        }

        /// <summary>
        /// The EndProcessing method is called once at the end of a command.
        /// Here we call the post-processing action on the command service, passing
        /// it the state object returned from pre-processing.
        /// </summary>
        protected override void EndProcessing()
        {
            // Finishes with the last record's state.
            GetContainer().Resolve<ICommandService>().PostProcess(Parameters, state);
        }

        #endregion
    }
}
