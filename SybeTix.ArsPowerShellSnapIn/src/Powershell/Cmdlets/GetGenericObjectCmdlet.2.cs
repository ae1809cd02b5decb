/*
 * Implements Get-MELLEZOObject, a search where the caller picks the object type, using the same
 * pattern as the typed Get cmdlets: parameters go into the Parameters collection, and the work is
 * delegated to "Object.Get".
 */
using Microsoft.Practices.Unity;
using System.Management.Automation;

using SybeTix.ArsPowerShellSnapIn.BusinessLogic;

namespace SybeTix.ArsPowerShellSnapIn.Powershell.Cmdlets
{
    [Cmdlet(VerbsCommon.Get, "MELLEZOObject")]
    public class GetGenericObjectCmdlet : BaseGetActiveDirectoryObjectCmdlet
    {
        [Parameter]
        [ValidateNotNullOrEmpty]
        [Alias("ty")]
        public string Type
        {
            // Unlike the typed cmdlets, BeginProcessing here does not set Type, so this setter is
            // the only place in this class where a type reaches Parameters.
            set { Parameters.Set(ParameterId.Type, value); }
        }

        [Parameter]
        [Alias("ResolveFSP")]
        public SwitchParameter ResolveForeignSecurityPrincipals
        {
            set { Parameters.Set(ParameterId.LookupFSP, (bool) value); }
        }

        [Parameter]
        public string[] ProxyAddress
        {
            // ProxyAddress has no ValidateNotNullOrEmpty, so an empty array can be stored, while
            // the primary and secondary variants reject one during binding.
            set { Parameters.Set(ParameterId.ProxyAddress, value); }
        }

        [ValidateNotNullOrEmpty]
        [Parameter]
        public string[] PrimaryProxyAddress
        {
            set { Parameters.Set(ParameterId.PrimaryProxyAddress, value); }
        }

        [Parameter]
        [ValidateNotNullOrEmpty]
        public string[] SecondaryProxyAddress
        {
            set { Parameters.Set(ParameterId.SecondaryProxyAddress, value); }
        }

        protected override void BeginProcessing()
        {
            GetContainer().Resolve<ICommand>("Object.Get").BeginProcessing(Parameters);
        }

        protected override void ProcessRecord()
        {
            GetContainer().Resolve<ICommand>("Object.Get").ProcessRecord(Record);
        }

        protected override void EndProcessing()
        {
            GetContainer().Resolve<ICommand>("Object.Get").EndProcessing();
        }
    }
}
