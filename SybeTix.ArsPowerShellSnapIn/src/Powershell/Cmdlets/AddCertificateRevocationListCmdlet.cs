/*
 * Adds certificate revocation lists to a certificate store; the store and the lists are both
 * accepted from the pipeline and both stored per record. As in the other cmdlets, a cached Unity
 * container provides the command service, and its state is carried from PreProcess through
 * ProcessRecord to PostProcess. SupportsShouldProcess lets the cmdlet take -WhatIf and -Confirm.
 */
using Microsoft.Practices.Unity;
using SybeTix.ArsPowerShellSnapIn.Configuration;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.PKI;
using System.Management.Automation;

namespace SybeTix.ArsPowerShellSnapIn.Powershell.Cmdlets
{
    [Cmdlet(VerbsCommon.Add, "MELLEZOCertificateRevocationList", SupportsShouldProcess = true)]
    public class AddCertificateRevocationListCmdlet : ParameterizedCmdlet
    {
        
        private IUnityContainer container;
        private IParameterCollection state;

        #region Task

        [Parameter(Mandatory = true, Position = 1, ValueFromPipeline = true)]
        [ValidateNotNullOrEmpty]
        public CertificateRevocationListUI[] CRL
        {
            get { return GetRecordValue<CertificateRevocationListUI[]>(ParameterId.CertificateRevocationList, new CertificateRevocationListUI[] {}); }
            set { Record.Set(ParameterId.CertificateRevocationList, value); }
        }

        /// <summary>
        /// Store takes position 0 and CRL takes position 1, so a positional call names the store
        /// first; without a bound store, the getter returns null.
        /// </summary>
        [Parameter(Mandatory = true, Position = 0, ValueFromPipeline = true)]
        [ValidateNotNullOrEmpty]
        public X509CertificateStoreUI Store
        {
            get { return GetRecordValue<X509CertificateStoreUI>(ParameterId.Store, null); }
            set { Record.Set(ParameterId.Store, value); }
        }
        #endregion
        
        #region Container

        private IUnityContainer GetContainer()
        {
            // Built once on first use and cached in the field for the remaining lifecycle calls.
            return container ?? (container = RootConfiguration.GetCertificateConfig<AddCRLCommand>(CommandRuntime, SessionState, MyInvocation));
        }
        #endregion

        #region Cmdlet events

        protected override void BeginProcessing()
        {
             state = GetContainer().Resolve<ICommandService>().PreProcess(Parameters);
        }

        protected override void ProcessRecord()
        {
            state = GetContainer().Resolve<ICommandService>().ProcessRecord(Parameters, Record, state);
        }

        protected override void EndProcessing()
        {
            GetContainer().Resolve<ICommandService>().PostProcess(Parameters, state);
        }
        #endregion
    }
}
