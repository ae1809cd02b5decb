using System.Management.Automation;
using BL = SybeTix.ArsPowerShellSnapIn.BusinessLogic;
using Microsoft.Practices.Unity;
using SybeTix.ArsPowerShellSnapIn.Configuration;
using System.Security.Cryptography.X509Certificates;

namespace SybeTix.ArsPowerShellSnapIn.Powershell.Cmdlets
{
    /// <summary>
    /// Class that represents Get-MELLEZOLocalCertificateStore cmdlet.
    /// </summary>
    [Cmdlet(VerbsCommon.Get, "MELLEZOLocalCertificateStore")]
    public class GetLocalCertificateStoreCommand : ParameterizedCmdlet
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
        /// Creates the container lazily and keeps it, so one configuration serves the whole run.
        /// </summary>
        private IUnityContainer GetContainer()
        {
            return container ?? (container = RootConfiguration.GetCertificateConfig<BL.PKI.GetLocalStoreService>(CommandRuntime, SessionState, MyInvocation));
        }

        #region Parameters

        /// <summary>
        /// The "StoreLocation" parameter.
        /// </summary>
        [Parameter(Position = 1)]
        public StoreLocation StoreLocation
        {
            // Falls back to the current user's stores when no location is given.
            get { return GetParamValue<StoreLocation>(BL.ParameterId.StoreLocation, StoreLocation.CurrentUser); }
            set { Parameters.Set(BL.ParameterId.StoreLocation, value); }
        }

        #endregion

        /// <summary>
        /// Kept in Parameters, not Record: it does not bind from the pipeline and holds for the
        /// whole run.
        /// </summary>
        [Parameter(Position = 0)]
        [ValidateNotNullOrEmpty]
        public string[] StoreName
        {
            // An empty array stands for the unset case, so the service never gets a null name
            // list.
            get { return GetParamValue<string[]>(BL.ParameterId.StoreName, new string[] {}); }
            set { Parameters.Set(BL.ParameterId.StoreName, value); }
        }


        #region Base class overrides

        /// <summary>
        /// The BeginProcessing method is called once each time <see cref="System.Management.Automation.Cmdlet"/> is run.
        /// Here we set the state member to the state returned from a pre-processing
        /// by the command service. So it can be passed to the subsequent processing actions.
        /// </summary>
        protected override void BeginProcessing()
        {
            // Pre-processing gets only the run-wide parameters, as no record has been bound yet.
            state = GetContainer().Resolve<ICommandService>().PreProcess(Parameters);
        }

        /// <summary>
        /// The ProcessRecord method is called for every record in the command pipeline.
        /// Here we call the processing of every record by the command service.
        /// </summary>
        protected override void ProcessRecord()
        {
            // Called once even with no pipeline input, with the state from pre-processing.
            state = GetContainer().Resolve<ICommandService>().ProcessRecord(Parameters, Record, state);
        }

        /// <summary>
        /// The EndProcessing method is called once at the end of a command.
        /// Here we call the post-processing action on the command service, passing
        /// it the state object returned from pre-processing.
        /// </summary>
        protected override void EndProcessing()
        {
            // Final step after all records, using the last state returned.
            GetContainer().Resolve<ICommandService>().PostProcess(Parameters, state);
        }

        #endregion
    }
}
