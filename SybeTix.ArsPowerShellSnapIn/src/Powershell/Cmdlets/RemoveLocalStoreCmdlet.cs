/*
 * Removes local certificate stores through an ICommandService resolved from a lazily built
 * container. A store can be given as an object in the "Object" set, or by name plus location in
 * the "Name" set. The state is threaded through PreProcess, ProcessRecord and PostProcess in that
 * order.
 */
using System.Management.Automation;
using System.Security.Cryptography.X509Certificates;
using Microsoft.Practices.Unity;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.PKI;
using SybeTix.ArsPowerShellSnapIn.Configuration;
using SybeTix.ArsPowerShellSnapIn.Powershell.Cmdlets;

namespace SybeTix.ArsPowerShellSnapIn.Powershell.Cmdlets
{
    /// <summary>
    /// ConfirmImpact is High, so PowerShell asks for confirmation by default unless the preference
    /// or -Confirm:$false says otherwise.
    /// </summary>
    [Cmdlet(VerbsCommon.Remove, "MELLEZOLocalCertificateStore", SupportsShouldProcess = true, ConfirmImpact=ConfirmImpact.High)]
    public class RemoveLocalStoreCmdlet : ParameterizedCmdlet
    {
        IUnityContainer container;
        private IParameterCollection state;

        private IUnityContainer GetContainer()
        {
            return container ?? (container = RootConfiguration.GetCertificateConfig<RemoveLocalStoreCommand>(
                CommandRuntime, SessionState, MyInvocation));
        }

        [Parameter(ParameterSetName = "Object", Mandatory = true, Position = 0, ValueFromPipeline = true)]
        [ValidateNotNullOrEmpty]
        public X509CertificateStoreUI Store
        {
            get { return GetRecordValue<X509CertificateStoreUI>(ParameterId.Store, null); }
            // In both parameter sets the store itself lands in Record, so it reaches the service
            // only in ProcessRecord.
            set { Record.Set(ParameterId.Store, value); }
        }

        [Parameter(ParameterSetName = "Name",Position=1)]
        public StoreLocation StoreLocation
        {
            // If StoreLocation is not bound it reads as CurrentUser, so a name alone targets the
            // current user's stores.
            get { return GetParamValue(ParameterId.StoreLocation, StoreLocation.CurrentUser); }
            // The location goes into Parameters, so PreProcess can read it before any store name
            // has arrived.
            set { Parameters.Set(ParameterId.StoreLocation, value); }
        }

        [Parameter(ParameterSetName = "Name", Mandatory = true, Position = 0, ValueFromPipeline = true, ValueFromPipelineByPropertyName=true)]
        [ValidateNotNullOrEmpty]
        public string[] StoreName
        {
            get { return GetRecordValue<string[]>(ParameterId.StoreName, null); }
            // The names are taken from the pipeline, either as values or by property name, and
            // each record may carry several of them.
            set { Record.Set(ParameterId.StoreName, value); }
        }
        
        #region Overrides of PSCmdlet

        protected override void BeginProcessing()
        {
            // The state returned here seeds the first ProcessRecord call.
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
