using System.Linq;
using System.Management.Automation;
using BL = SybeTix.ArsPowerShellSnapIn.BusinessLogic;
using Microsoft.Practices.Unity;
using SybeTix.ArsPowerShellSnapIn.Utility;
using SybeTix.ArsPowerShellSnapIn.Configuration;
using SybeTix.ArsPowerShellSnapIn.UI;
using System.Security.Cryptography.X509Certificates;

namespace SybeTix.ArsPowerShellSnapIn.Powershell.Cmdlets
{
    /// <summary>
    /// Class that represents Get-MELLEZOCertificateRevocationList cmdlet.
    /// </summary>
    [Cmdlet(VerbsCommon.Get, "MELLEZOCertificateRevocationList", DefaultParameterSetName = ADActionConstants.Local)]
    public class GetCertificateRevocationListCmdlet : ParameterizedCmdlet
    {
        #region Members
        /// <summary>
        /// Reference to unity container.
        /// </summary>
        private IUnityContainer container;

        /// <summary>
        /// The state of the parameter collection that was used to process previous object in the pipeline.
        /// </summary>
        private BL.Parameters.IParameterCollection state;
        #endregion

        /// <summary>
        /// Caches the container on first call so all three processing stages share one command
        /// service configuration built for the revocation list service.
        /// </summary>
        private IUnityContainer GetContainer()
        {
            return container ?? (container = RootConfiguration.GetCertificateConfig<BL.PKI.GetCRLService>(CommandRuntime, SessionState, MyInvocation));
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
        [ValidateNotNull]
        public IGenericDirectoryObject DirObj
        {
            // Kept in Record because it binds from the pipeline and changes with every input
            // object.
            get { return GetRecordValue<IGenericDirectoryObject>(BL.ParameterId.DirectoryObject, null); }
            set { Record.Set(BL.ParameterId.DirectoryObject, value); }
        }

        /// <summary>
        /// Default parameter set, so a store piped in or given first is taken as the local source.
        /// </summary>
        [Parameter(ParameterSetName = ADActionConstants.Local, Mandatory = true, ValueFromPipeline = true, Position = 0)]
        [ValidateNotNull]
        public X509CertificateStoreUI Store
        {
            get { return GetRecordValue<X509CertificateStoreUI>(BL.ParameterId.Store, null); }
            set { Record.Set(BL.ParameterId.Store, value); }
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
            // Runs once before any pipeline input; ProcessRecord relies on this state being set
            // first.
            state = GetContainer().Resolve<ICommandService>().PreProcess(Parameters);
        }

        /// <summary>
        /// The ProcessRecord method is called for every record in the command pipeline.
        /// Here we call the processing of every record by the command service.
        /// </summary>
        protected override void ProcessRecord()
        {
            // Threads state from record to record; dropping the assignment would hand every record
            // the pre-processing state instead.
            state = GetContainer().Resolve<ICommandService>().ProcessRecord(Parameters, Record, state);
        }

        /// <summary>
        /// The EndProcessing method is called once at the end of a command.
        /// Here we call the post-processing action on the command service, passing
        /// it the state object returned from pre-processing.
        /// </summary>
        protected override void EndProcessing()
        {
            // Gets the state of the last processed record, or the pre-processing state when no
            // records arrived.
            GetContainer().Resolve<ICommandService>().PostProcess(Parameters, state);
        }

        #endregion
       
    }
}
