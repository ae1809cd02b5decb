/*
 * Implements Get-MELLEZOGroup. Each supplied parameter is written into the inherited Parameters
 * collection under its ParameterId key, and the lifecycle methods pass that collection and each
 * pipeline Record to the command registered as "Object.Get". BeginProcessing fixes the searched
 * type to group before the hand-off. Membership filters come in four kinds, direct or indirect and
 * contained or not contained, each stored under its own key.
 */
using Microsoft.Practices.Unity;
using System.Management.Automation;

using SybeTix.ArsPowerShellSnapIn.BusinessLogic;
using SybeTix.ArsPowerShellSnapIn.Data;

namespace SybeTix.ArsPowerShellSnapIn.Powershell.Cmdlets
{
    [Cmdlet(VerbsCommon.Get, "MELLEZOGroup")]
    public class GetGroupCmdlet : BaseGetActiveDirectoryObjectCmdlet
    {
        [Alias("san", "GroupName")]
        [Parameter]
        public string[] SamAccountName
        {
            set { Parameters.Set(ParameterId.SamAccountName, value); }
        }

        [Parameter]
        [ValidateNotNullOrEmpty]
        [Alias("gt")]
        public GroupType GroupType
        {
            set { Parameters.Set(ParameterId.GroupType, value); }
        }

        [Parameter]
        [ValidateNotNullOrEmpty]
        [Alias("gs")]
        public GroupScope GroupScope
        {
            set { Parameters.Set(ParameterId.GroupScope, value); }
        }

        [Parameter]
        public bool Dynamic
        {
            // Dynamic and the other plain bool parameters are not switches: the caller writes
            // -Dynamic $true or -Dynamic $false. Because the setter runs whenever the parameter is
            // given, false is stored too, which differs from leaving the key unset.
            set { Parameters.Set(ParameterId.Dynamic, value); }
        }

        [Parameter]
        public bool Empty
        {
            set { Parameters.Set(ParameterId.Empty, value); }
        }

        [Parameter]
        public string[] Keywords
        {
            set { Parameters.Set(ParameterId.Keywords, value); }
        }

        [Parameter]
        [Alias("PrimaryOwner")]
        public IdentityParameter[] ManagedBy
        {
            // The PrimaryOwner alias and ManagedBy share one key, so both spellings set the same
            // filter; SecondaryOwner uses a separate key.
            set { Parameters.Set(ParameterId.ManagedBy, value); }
        }

        [Parameter]
        public IdentityParameter[] SecondaryOwner
        {
            set { Parameters.Set(ParameterId.SecondaryOwner, value); }
        }

        [Parameter]
        [Alias("RequirePrimaryOwnerApproval")]
        public bool RequireManagerApproval
        {
            // Likewise, the alias RequirePrimaryOwnerApproval feeds the RequireManagerApproval
            // key.
            set { Parameters.Set(ParameterId.RequireManagerApproval, value); }
        }

        [Parameter]
        public bool RequireSecondaryOwnerApproval
        {
            set { Parameters.Set(ParameterId.RequireSecondaryOwnerApproval, value); }
        }

        [Parameter]
        public bool Published
        {
            set { Parameters.Set(ParameterId.Published, value); }
        }

        [Parameter]
        public string[] ProxyAddress
        {
            set { Parameters.Set(ParameterId.ProxyAddress, value); }
        }

        [Parameter]
        [ValidateNotNullOrEmpty]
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

        [Parameter]
        [ValidateNotNullOrEmpty]
        public IdentityParameter[] ContainsMember
        {
            // Direct and indirect membership filters are kept under separate keys, so supplying
            // both passes two independent entries to the command.
            set { Parameters.Set(ParameterId.ContainsMember, value); }
        }

        [ValidateNotNullOrEmpty]
        [Parameter]
        public IdentityParameter[] ContainsIndirectMember
        {
            set { Parameters.Set(ParameterId.ContainsIndirectMember, value); }
        }

        [Parameter]
        [ValidateNotNullOrEmpty]
        public IdentityParameter[] NotContainsMember
        {
            set { Parameters.Set(ParameterId.NotContainsMember, value); }
        }

        [Parameter]
        [ValidateNotNullOrEmpty]
        public IdentityParameter[] NotContainsIndirectMember
        {
            set { Parameters.Set(ParameterId.NotContainsIndirectMember, value); }
        }

        protected override void BeginProcessing()
        {
            // Setting Type after binding and before the hand-off limits the search to group
            // objects.
            Parameters.Set(ParameterId.Type, "group");
            GetContainer().Resolve<ICommand>("Object.Get").BeginProcessing(Parameters);
        }

        protected override void ProcessRecord()
        {
            // Record comes from the base class; this method forwards it for each pipeline input
            // and passes no parameters.
            GetContainer().Resolve<ICommand>("Object.Get").ProcessRecord(Record);
        }

        /// <summary>
        /// EndProcessing of the shared command runs once, at normal completion, as in the other
        /// Get cmdlets.
        /// </summary>
        protected override void EndProcessing()
        {
            GetContainer().Resolve<ICommand>("Object.Get").EndProcessing();
        }
    }
}
