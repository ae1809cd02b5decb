using System.IO;
using System.Linq;
using System.Management.Automation;
using System.Security;
using System.Security.Cryptography.X509Certificates;
using Microsoft.Practices.Unity;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters;
using SybeTix.ArsPowerShellSnapIn.Configuration;
using SybeTix.ArsPowerShellSnapIn.Powershell.Cmdlets;

namespace SybeTix.ArsPowerShellSnapIn
{
    /// <summary>
    /// Imports certificates from raw data, a FileInfo or a path; each of these is its own parameter
    /// set.
    /// </summary>
    [Cmdlet(VerbsData.Import, "MELLEZOCertificate")]
    public class ImportMELLEZOCertificateCmdlet : ParameterizedCmdlet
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

        /// <summary>
        /// Container is built once and reused for every stage of this run.
        /// </summary>
        private IUnityContainer GetContainer()
        {
            return container ?? (container = RootConfiguration.GetCertificateConfig<BusinessLogic.PKI.ImportCertificateCommand>(CommandRuntime, SessionState, MyInvocation));
        }


        #region Parameters

        /// <summary>
        /// Kept for the whole run, so every imported file or data item is opened with the same
        /// password.
        /// </summary>
        [Parameter][ValidateNotNullOrEmpty]
        public SecureString Password
        {
            // An empty SecureString is the default when no password is given, so the service never
            // receives null.
            get { return GetParamValue<SecureString>(ParameterId.CertificatePassword, new SecureString()); }
            set { Parameters.Set(ParameterId.CertificatePassword, value); }
        }

        [Parameter(Mandatory = true, ValueFromPipelineByPropertyName = true, ParameterSetName = ADActionConstants.RawData)]
        [ValidateNotNullOrEmpty]
        public object RawData
        {
            get { return GetRecordValue<object>(ParameterId.CertificateData, null); }
            set { Record.Set(ParameterId.CertificateData, value); }
        }

        /// <summary>
        /// Both File and FileName write the same record slot, so the service sees one full path
        /// whichever set was used.
        /// </summary>
        [Parameter(
            Mandatory = true,
            ValueFromPipeline = true,
            ParameterSetName = ADActionConstants.File)]
        [ValidateNotNullOrEmpty]
        public FileInfo File
        {
            get
            {
                var fileName = GetRecordValue<string>(ParameterId.File, null);
                return fileName != null ? new FileInfo(fileName) : null;
            }
            // Stores the full path, not the FileInfo, so the value matches what FileName stores.
            set { Record.Set(ParameterId.File, value != null ? value.FullName : null); }
        }

        [Parameter(
            Mandatory = true,
            Position = 0,
            ParameterSetName = ADActionConstants.FileName)]
        [ValidateNotNullOrEmpty]
        public string FileName
        {
            get { return GetRecordValue<string>(ParameterId.File, null); }
            set
            {
                // Resolves PowerShell paths, such as relative or drive-qualified ones, to a
                // provider path; only the first match is kept when wildcards match several.
                ProviderInfo provider;
                var filePath = SessionState.Path.GetResolvedProviderPathFromPSPath(value, out provider).FirstOrDefault();
                // If nothing resolved, null is stored and the service gets no file path.
                Record.Set(ParameterId.File, filePath);
            }
        }

        [Parameter]
        public X509KeyStorageFlags ImportFlags
        {
            // DefaultKeySet is used unless the caller passes other storage flags.
            get { return GetParamValue(ParameterId.ImportFlags, X509KeyStorageFlags.DefaultKeySet); }
            set { Parameters.Set(ParameterId.ImportFlags, value); }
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
            // Run-wide parameters such as the password and flags are handed over before any
            // record.
            state = GetContainer().Resolve<Powershell.ICommandService>().PreProcess(Parameters);
        }

        /// <summary>
        /// The ProcessRecord method is called for every record in the command pipeline.
        /// Here we call the processing of every record by the command service.
        /// </summary>
        protected override void ProcessRecord()
        {
            // Each pipeline item replaces the record values, and the state carries over from the
            // previous item.
            state = GetContainer().Resolve<Powershell.ICommandService>().ProcessRecord(Parameters, Record, state);
        }

        /// <summary>
        /// The EndProcessing method is called once at the end of a command.
        /// Here we call the post-processing action on the command service, passing
        /// it the state object returned from pre-processing.
        /// </summary>
        protected override void EndProcessing()
        {
            // Finishes with the state left by the last item.
            GetContainer().Resolve<Powershell.ICommandService>().PostProcess(Parameters, state);
        }

        #endregion
    }
}
