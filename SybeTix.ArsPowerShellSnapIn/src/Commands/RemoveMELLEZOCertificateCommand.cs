using System.Collections;
using System.Linq;
using System.Management.Automation;
using Microsoft.Practices.Unity;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters;
using SybeTix.ArsPowerShellSnapIn.Configuration;
using SybeTix.ArsPowerShellSnapIn.Powershell;
using SybeTix.ArsPowerShellSnapIn.Powershell.Cmdlets;
using SybeTix.ArsPowerShellSnapIn.UI;

namespace SybeTix.ArsPowerShellSnapIn.Commands
{
    /// <summary>
    /// Removes certificates from a local store or a directory object; -WhatIf and -Confirm are
    /// supported.
    /// </summary>
    [Cmdlet(VerbsCommon.Remove, "MELLEZOCertificate", SupportsShouldProcess = true)]
    public class RemoveMELLEZOCertificateCommand : CertificateFilterBase
    {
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
            // Built once on first use and reused for every stage.
            return container ??
                   (container = RootConfiguration.GetCertificateConfig<BusinessLogic.PKI.RemoveCertificateCommand>(CommandRuntime, SessionState, MyInvocation));
        }

        #region Parameters

        /// <summary>
        /// The "Certificate" parameter.
        /// </summary>
        [Parameter(Position = 1)]
        [ValidateNotNullOrEmpty]
        public X509CertificateUI[] Certificate
        {
            // Run-wide; defaults to an empty array when not given, so the service never gets null.
            get { return GetParamValue<X509CertificateUI[]>(ParameterId.Certificate, new X509CertificateUI[] { }); }
            set { Parameters.Set(ParameterId.Certificate, value); }
        }

        /// <summary>
        /// The "Control" parameter.
        /// </summary>
        [Parameter(ParameterSetName = ADActionConstants.Directory)]
        [Alias("ctrl")]
        [ValidateNotNullOrEmpty]
        public Hashtable Control
        {
            // An empty Hashtable is the default, and the parameter exists only in the directory
            // set.
            get { return GetParamValue<Hashtable>(ParameterId.Control, new Hashtable()); }
            set { Parameters.Set(ParameterId.Control, value); }
        }

        /// <summary>
        /// Parameter for specifying associated directory object
        /// </summary>
        [Parameter(
            ParameterSetName = ADActionConstants.Directory,
            Mandatory = true,
            Position = 0,
            ValueFromPipeline = true)]
        [ValidateNotNullOrEmpty]
        public IGenericDirectoryObject DirObj
        {
            // Per-record directory object, taken from the pipeline.
            get { return GetRecordValue<IGenericDirectoryObject>(ParameterId.DirectoryObject, null); }
            set { Record.Set(ParameterId.DirectoryObject, value); }
        }

        [Parameter(ParameterSetName = ADActionConstants.Local, Mandatory = true, ValueFromPipeline = true, Position = 0)]
        [ValidateNotNullOrEmpty]
        public X509CertificateStoreUI Store
        {
            // Per-record local store, taken from the pipeline.
            get { return GetRecordValue<X509CertificateStoreUI>(ParameterId.Store, null); }
            set { Record.Set(ParameterId.Store, value); }
        }

        /// <summary>
        /// The "HasPrivateKey" parameter.
        /// </summary>
        [Parameter]
        public SwitchParameter HasPrivateKey
        {
            // The filter is off unless the switch is passed.
            get { return GetParamValue<SwitchParameter>(ParameterId.HasPrivateKeyFilter, new SwitchParameter(false)); }
            set { Parameters.Set(ParameterId.HasPrivateKeyFilter, (bool)value); }
        }

        #endregion

        #region Base class overrides

        /// <summary>
        /// The BeginProcessing method is called once each time <see cref="System.Management.Automation.Cmdlet"/> is run.
        /// Here we set the state member to the state returned from a pre-processing
        /// by the command service. So it can be passed to the subsequent processing actions.
        /// </summary>
        protected override void BeginProcessing()
        {
            // Certificates, Control and the filter are all known before any record is bound.
            state = GetContainer().Resolve<ICommandService>().PreProcess(Parameters);
        }

        /// <summary>
        /// The ProcessRecord method is called for every record in the command pipeline.
        /// Here we call the processing of every record by the command service.
        /// </summary>
        protected override void ProcessRecord()
        {
            // Each piped store or object is processed with the state left by the previous one.
            state = GetContainer().Resolve<ICommandService>().ProcessRecord(Parameters, Record, state);
        }

        /// <summary>
        /// The EndProcessing method is called once at the end of a command.
        /// Here we call the post-processing action on the command service, passing
        /// it the state object returned from pre-processing.
        /// </summary>
        protected override void EndProcessing()
        {
            // Called once after the last record, with its state.
            GetContainer().Resolve<ICommandService>().PostProcess(Parameters, state);
        }

        #endregion
    }
}
