/*
 * Removes published CRLs from the directory under one or more CA names through an ICommandService.
 * Its container is built with the cmdlet's directory connection and the cmdlet instance.
 * Per-object inputs (CRL, CAName) go to Record, and run-wide options (Forest, Force) go to
 * Parameters. State flows from PreProcess through each ProcessRecord to PostProcess.
 */
using System.Management.Automation;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.PKI;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.PKI.Commands;
using Microsoft.Practices.Unity;
using SybeTix.ArsPowerShellSnapIn.Configuration;
using SybeTix.ArsPowerShellSnapIn.Powershell.Cmdlets;

namespace SybeTix.ArsPowerShellSnapIn.Powershell.Cmdlets
{
    [Cmdlet(VerbsData.Unpublish, "MELLEZOCertificateRevocationList", SupportsShouldProcess = true)]
    public class UnpublishCRLCmdlet : ConnectionAwareCmdlet
    {
        /// <summary>
        /// Created on first use; GetDirectory is called at that moment, so that connection is kept
        /// for the rest of the run.
        /// </summary>
        IUnityContainer container;
        /// <summary>
        /// The service's running state, replaced after each stage and handed to the next.
        /// </summary>
        private IParameterCollection state;

        /// <summary>
        /// A CRL to be unpublished
        /// </summary>
        [Parameter(Mandatory = true, Position = 1, ValueFromPipeline = true)]
        [ValidateNotNullOrEmpty]
        public CertificateRevocationListUI[] CRL
        {
            // An unbound CRL reads as null here, unlike Remove-MELLEZOCertificateRevocationList,
            // which returns an empty array.
            get { return GetRecordValue<CertificateRevocationListUI[]>(ParameterId.CertificateRevocationList, null); }
            set { Record.Set(ParameterId.CertificateRevocationList, value); }
        }

        /// <summary>
        /// CA name to unpublish the CRL from
        /// </summary>
        [Parameter(Mandatory = true, Position = 0, ValueFromPipelineByPropertyName = true)]
        [ValidateNotNullOrEmpty]
        public string[] CAName
        {
            // CAName can bind by property name from pipeline objects, so each record may name
            // different CAs.
            get { return GetRecordValue<string[]>(ParameterId.CAName, null); }
            set { Record.Set(ParameterId.CAName, value); }
        }


        /// <summary>
        /// Forest to unpublish from
        /// </summary>
        [Parameter(ValueFromPipelineByPropertyName = true)]
        [ValidateNotNullOrEmpty]
        public string Forest
        {
            // The forest is kept in Parameters, so it applies to the whole run rather than to each
            // record.
            get { return GetParamValue<string>(ParameterId.Forest, null); }
            set { Parameters.Set(ParameterId.Forest, value); }
        }

        [Parameter]
        public SwitchParameter Force
        { 
            get { return GetParamValue<bool>(ParameterId.Force, false); }
            // The switch is stored as a plain bool, which is why the getter reads it back with
            // GetParamValue<bool>.
            set { Parameters.Set(ParameterId.Force, (bool) value); }
        }

        private IUnityContainer GetContainer()
        {
            // The container is configured with PublishCRLCommand, and the cmdlet instance is
            // passed in along with the directory.
            return container ?? (container = RootConfiguration.GetCertificateAndDirectoryConfig<PublishCRLCommand>(
                GetDirectory(), CommandRuntime, this, SessionState, MyInvocation));
        }


        #region Overrides of PSCmdlet

        /// <summary>
        /// Always executed
        /// </summary>
        protected override void BeginProcessing()
        {
            state = GetContainer().Resolve<ICommandService>()
                .PreProcess(Parameters);
        }

        /// <summary>
        /// Called for each object in the pipeline
        /// </summary>
        protected override void ProcessRecord()
        {
            // This runs once per pipeline object, and the returned state replaces the previous
            // one.
            state = GetContainer().Resolve<ICommandService>()
                .ProcessRecord(Parameters, Record, state);
        }

        /// <summary>
        /// Always executed
        /// </summary>
        protected override void EndProcessing()
        {
            GetContainer().Resolve<ICommandService>()
                .PostProcess(Parameters, state);
        }
        #endregion
    }
}
