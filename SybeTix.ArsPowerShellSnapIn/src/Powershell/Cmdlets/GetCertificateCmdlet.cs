using System.Management.Automation;
using BL = SybeTix.ArsPowerShellSnapIn.BusinessLogic;
using Microsoft.Practices.Unity;
using SybeTix.ArsPowerShellSnapIn.Configuration;
using SybeTix.ArsPowerShellSnapIn.UI;
using System.Security.Cryptography.X509Certificates;

namespace SybeTix.ArsPowerShellSnapIn.Powershell.Cmdlets
{
    /// <summary>
    /// Class that represents Get-MELLEZOCertificate cmdlet.
    /// </summary>
    [Cmdlet(VerbsCommon.Get, "MELLEZOCertificate", DefaultParameterSetName = ADActionConstants.Local)]
    public class GetCertificateCmdlet : CertificateFilterBase
    {
        #region Members

        /// <summary>
        /// Reference to unity container.
        /// </summary>
        private IUnityContainer container;
        
        /// <summary>
        /// The state of the parameter collection that was used to process previous object in the pipeline.
        /// </summary>
        private BL.Parameters.IParameterCollection state = null;

        #endregion

        /// <summary>
        /// Builds the Unity container on first use and caches it, so the begin, per-record and end
        /// steps all resolve the command service from the same container for one run of the cmdlet.
        /// </summary>
        private IUnityContainer GetContainer()
        {
            return container ?? (container = RootConfiguration.GetCertificateConfig<BL.PKI.GetCertificateService>(CommandRuntime, SessionState, MyInvocation));
        }

        #region Parameters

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
            // Per-record values are kept in Record rather than Parameters, because each pipeline
            // object replaces the previous one while Parameters stays fixed for the whole run.
            get { return GetRecordValue<IGenericDirectoryObject>(BL.ParameterId.DirectoryObject, null); }
            set { Record.Set(BL.ParameterId.DirectoryObject, value); }
        }

        /// <summary>
        /// Certificate parameter.
        /// </summary>
        [Parameter(ParameterSetName = ADActionConstants.Certificate, Mandatory = true, ValueFromPipeline = true, Position = 0)]
        [ValidateNotNullOrEmpty]
        public X509Certificate2 NativeCertificate
        {
            get { return GetRecordValue<X509Certificate2>(BL.ParameterId.NativeCertificate, null); }
            set { Record.Set(BL.ParameterId.NativeCertificate, value); }
        }

        /// <summary>
        /// Signature parameter.
        /// </summary>
        [Parameter(ParameterSetName = ADActionConstants.Signature, Mandatory = true, ValueFromPipeline = true, Position = 0)]
        [ValidateNotNullOrEmpty]
        public Signature Signature
        {
            get { return GetRecordValue<Signature>(BL.ParameterId.Signature, null); }
            set { Record.Set(BL.ParameterId.Signature, value); }
        }

        /// <summary>
        /// Default parameter set: with no directory object, certificate or signature bound, the
        /// cmdlet reads from a local store.
        /// </summary>
        [Parameter(ParameterSetName = ADActionConstants.Local, Mandatory = true, ValueFromPipeline = true, Position = 0)]
        [ValidateNotNullOrEmpty]
        public X509CertificateStoreUI Store
        {
            get { return GetRecordValue<X509CertificateStoreUI>(BL.ParameterId.Store, null); }
            set { Record.Set(BL.ParameterId.Store, value); }
        }

        #endregion

        /// <summary>
        /// The "HasPrivateKey" parameter.
        /// </summary>
        [Parameter]
        public SwitchParameter HasPrivateKey
        {
            // Defaults to an unset switch when the parameter was not given, so the filter is off
            // unless -HasPrivateKey is passed.
            get { return GetParamValue<SwitchParameter>(BL.ParameterId.HasPrivateKeyFilter, new SwitchParameter(false)); }
            // Stored as a plain bool, not a SwitchParameter, so the service reads an ordinary
            // flag.
            set { Parameters.Set(BL.ParameterId.HasPrivateKeyFilter, (bool)value); }
        }


        #region Base class overrides

        /// <summary>
        /// The BeginProcessing method is called once each time <see cref="System.Management.Automation.Cmdlet"/> is run.
        /// Here we set the state member to the state returned from a pre-processing
        /// by the command service. So it can be passed to the subsequent processing actions.
        /// </summary>
        protected override void BeginProcessing()
        {
            // Must run before any ProcessRecord call, since the returned state is the starting
            // point passed into the first record.
            state = GetContainer().Resolve<ICommandService>().PreProcess(Parameters);
        }

        /// <summary>
        /// The ProcessRecord method is called for every record in the command pipeline.
        /// Here we call the processing of every record by the command service.
        /// </summary>
        protected override void ProcessRecord()
        {
            // The state returned for this record replaces the stored one, so each record sees the
            // state left by the one before it.
            state = GetContainer().Resolve<ICommandService>().ProcessRecord(Parameters, Record, state);
        }

        /// <summary>
        /// The EndProcessing method is called once at the end of a command.
        /// Here we call the post-processing action on the command service, passing
        /// it the state object returned from pre-processing.
        /// </summary>
        protected override void EndProcessing()
        {
            // Receives the state left by the last record, or the pre-processing state if the
            // pipeline was empty.
            GetContainer().Resolve<ICommandService>().PostProcess(Parameters, state);
        }

        #endregion

    }
}
