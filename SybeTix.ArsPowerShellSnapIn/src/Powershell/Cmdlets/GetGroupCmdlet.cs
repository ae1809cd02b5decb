/*
 * Gets group objects, filtering by type, scope, dynamic and empty flags and by direct or indirect
 * members, on top of the inherited filters. All values are stored in Parameters during binding.
 * BeginProcessing builds one GetGroupCommand from them and the environment, and ProcessRecord
 * passes each record to that same command.
 */
using System.DirectoryServices;
using System.Management.Automation;

using SybeTix.ArsPowerShellSnapIn.BusinessLogic;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands;

namespace SybeTix.ArsPowerShellSnapIn.Powershell.Cmdlets
{
    [Cmdlet(VerbsCommon.Get, "MELLEZOGroup")]
    public class GetGroupCmdlet : BaseGetActiveDirectoryObjectCmdlet
    {
        #region Internal variables

        /// <summary>
        /// This field stays null until BeginProcessing sets it, and it is then reused for every
        /// record.
        /// </summary>
        private GetGroupCommand _command;

        #endregion Internal variables

        #region Parameters

        /// <summary>
        /// Unlike the other parameters here, SamAccountName has no validation attribute, so a null
        /// or empty string is stored as given.
        /// </summary>
        [Parameter]
        [Alias( "san", "GroupName" )]
        public string SamAccountName
        {
            set {Parameters.Set(ParameterId.SamAccountName, value);}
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

        /// <summary>
        /// Dynamic and Empty are plain bool parameters, not switches, so callers must write
        /// -Dynamic $true or -Dynamic $false. Either value is stored.
        /// </summary>
        [Parameter]
        public bool Dynamic
        {
            set { Parameters.Set(ParameterId.Dynamic, value); }
        }

        [Parameter]
        public bool Empty
        {
            set { Parameters.Set(ParameterId.Empty, value); }
        }

        [Parameter]
        [ValidateNotNullOrEmpty]
        public Data.IdentityParameter[] ContainsMember
        {
            // Each of the four member filters takes an array of identities. ValidateNotNullOrEmpty
            // rejects null or empty arrays before the setter stores them.
            set { Parameters.Set(ParameterId.ContainsMember, value); }
        }

        [Parameter]
        [ValidateNotNullOrEmpty]
        public Data.IdentityParameter[] ContainsIndirectMember
        {
            set { Parameters.Set(ParameterId.ContainsIndirectMember, value); }
        }

        [Parameter]
        [ValidateNotNullOrEmpty]
        public Data.IdentityParameter[] NotContainsMember
        {
            set { Parameters.Set(ParameterId.NotContainsMember, value); }
        }

        [Parameter]
        [ValidateNotNullOrEmpty]
        public Data.IdentityParameter[] NotContainsIndirectMember
        {
            set { Parameters.Set(ParameterId.NotContainsIndirectMember, value); }
        }

        #endregion Parameters

        #region BaseCmdlet specialization

        protected override void BeginProcessing()
        {
            // Parameters is complete here because PowerShell binds all command-line parameters
            // before calling BeginProcessing.
            _command = new GetGroupCommand(GetEnvironment(), Parameters);
            _command.BeginProcessing();
        }

        protected override void ProcessRecord() { _command.ProcessRecord(Record); }

        #endregion BaseCmdlet specialization
    }
}
