using System.Linq;
using System.Management.Automation;
using System.Security.Cryptography.X509Certificates;
using Microsoft.Practices.Unity;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters;
using SybeTix.ArsPowerShellSnapIn.Configuration;

namespace SybeTix.ArsPowerShellSnapIn.Powershell.Cmdlets
{
    /// <summary>
    /// Class that represents the New-MELLEZOLocalCertificateStore PowerShell cmdlet.
    /// </summary>
    [Cmdlet(VerbsCommon.New, "MELLEZOLocalCertificateStore", SupportsShouldProcess = true)]
    public class NewLocalCertificateStoreCommand : ParameterizedCmdlet
    {
        #region Members

        /// <summary>
        /// Reference to unity container.
        /// </summary>
        private IUnityContainer container;

        /// <summary>
        /// The state of the parameter collection that was used to process previous object in the pipeline.
        /// </summary>
        private IParameterCollection state = null;

        #endregion

        /// <summary>
        /// Container is created once per cmdlet instance and shared by all stages.
        /// </summary>
        private IUnityContainer GetContainer()
        {
            return container ?? (container = RootConfiguration.GetCertificateConfig<BusinessLogic.PKI.CreateLocalStoreService>(CommandRuntime, SessionState, MyInvocation));
        }

        #region Parameters

        /// <summary>
        /// The "StoreLocation" parameter.
        /// </summary>
        [Parameter(Position = 1)]
        public StoreLocation StoreLocation
        {
            // New stores go under the current user unless a location is given.
            get { return GetParamValue<StoreLocation>(ParameterId.StoreLocation, StoreLocation.CurrentUser); }
            set { Parameters.Set(ParameterId.StoreLocation, value); }
        }
        #endregion

        /// <summary>
        /// Per-record value: each piped name creates one store, with one StoreLocation for all of
        /// them.
        /// </summary>
        [Parameter(
            Mandatory = true,
            Position = 0,
            ValueFromPipeline = true,
            ValueFromPipelineByPropertyName = true)]
        [ValidateNotNullOrEmpty]
        public string StoreName
        {
            get { return GetRecordValue<string>(ParameterId.StoreName, null); }
            set { Record.Set(ParameterId.StoreName, value); }
        }

        #region Base class overrides

        /// <summary>
        /// The BeginProcessing method is called once each time <see cref="System.Management.Automation.Cmdlet"/> is run.
        /// Here we set the state member to the state returned from a pre-processing
        /// by the command service. So it can be passed to the subsequent processing actions.
        /// </summary>
        protected override void BeginProcessing()
        {
            // Only StoreLocation is known at this point; names arrive per record.
            state = GetContainer().Resolve<ICommandService>().PreProcess(Parameters);
        }

        /// <summary>
        /// The ProcessRecord method is called for every record in the command pipeline.
        /// Here we call the processing of every record by the command service.
        /// </summary>
        protected override void ProcessRecord()
        {
            // Each store name is handled with the state from the previous one.
            state = GetContainer().Resolve<ICommandService>().ProcessRecord(Parameters, Record, state);
        }

        /// <summary>
        /// The EndProcessing method is called once at the end of a command.
        /// Here we call the post-processing action on the command service, passing
        /// it the state object returned from pre-processing.
        /// </summary>
        protected override void EndProcessing()
        {
            // Ends the run with the state from the last name.
            GetContainer().Resolve<ICommandService>().PostProcess(Parameters, state);
        }

        #endregion

    }
}
