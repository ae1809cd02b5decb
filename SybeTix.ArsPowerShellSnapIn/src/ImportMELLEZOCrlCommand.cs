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
    /// Imports revocation lists from raw data, a FileInfo or a path, each its own parameter set.
    /// </summary>
    [Cmdlet(VerbsData.Import, "MELLEZOCertificateRevocationList")]
    public class ImportMELLEZOCrlCommand : ParameterizedCmdlet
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
        /// Lazily creates and keeps the container configured for the revocation list import
        /// command.
        /// </summary>
        private IUnityContainer GetContainer()
        {
            return container ?? (container = RootConfiguration.GetCertificateConfig<BusinessLogic.PKI.ImportCRLCommand>(CommandRuntime, SessionState, MyInvocation));
        }


        #region Parameters
        /// <summary>
        /// Bound by property name, so piped objects with a RawData property feed this set.
        /// </summary>
        [Parameter(Mandatory = true, ValueFromPipelineByPropertyName = true, ParameterSetName = ADActionConstants.RawData)]
        [ValidateNotNullOrEmpty]
        public object RawData
        {
            get { return GetRecordValue<object>(ParameterId.CertificateData, null); }
            set { Record.Set(ParameterId.CertificateData, value); }
        }

        /// <summary>
        /// Shares the record slot with FileName, so the service reads a single full path.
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
            // The full path is stored so it matches what FileName stores.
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
                // Turns a PowerShell path into a provider path; with several wildcard matches only
                // the first is used.
                ProviderInfo provider;
                var filePath = SessionState.Path.GetResolvedProviderPathFromPSPath(value, out provider).FirstOrDefault();
                // Stores null when the path did not resolve.
                Record.Set(ParameterId.File, filePath);
            }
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
            // Called once before any input is bound.
            state = GetContainer().Resolve<Powershell.ICommandService>().PreProcess(Parameters);
        }

        /// <summary>
        /// The ProcessRecord method is called for every record in the command pipeline.
        /// Here we call the processing of every record by the command service.
        /// </summary>
        protected override void ProcessRecord()
        {
            // Keeps the state returned for this item for the next one.
            state = GetContainer().Resolve<Powershell.ICommandService>().ProcessRecord(Parameters, Record, state);
        }

        /// <summary>
        /// The EndProcessing method is called once at the end of a command.
        /// Here we call the post-processing action on the command service, passing
        /// it the state object returned from pre-processing.
        /// </summary>
        protected override void EndProcessing()
        {
            // Post-processing uses the last state, or the initial one if no input came.
            GetContainer().Resolve<Powershell.ICommandService>().PostProcess(Parameters, state);
        }

        #endregion
    }
}
