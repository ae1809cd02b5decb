/*
 * Gets computer objects. The parameters below and the inherited membership and tombstone filters
 * are collected into Parameters as PowerShell binds them. BeginProcessing hands that collection
 * and the session environment to a GetComputerCommand. That single command object then receives
 * every pipeline input through ProcessRecord, so the setup in BeginProcessing happens once and is
 * reused for each record.
 */
using System.DirectoryServices;
using System.Management.Automation;

using SybeTix.ArsPowerShellSnapIn.BusinessLogic;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands;

namespace SybeTix.ArsPowerShellSnapIn.Powershell.Cmdlets
{
    [Cmdlet(VerbsCommon.Get, "MELLEZOComputer")]
    public class GetComputerCmdlet : BaseGetActiveDirectoryObjectCmdlet
    {
        #region Internal variables

        /// <summary>
        /// This field is created in BeginProcessing and kept for the whole run. ProcessRecord
        /// relies on it being set, which PowerShell's call order of BeginProcessing before
        /// ProcessRecord guarantees.
        /// </summary>
        private GetComputerCommand _command;

        #endregion Internal variables

        #region Parameters

        [Parameter]
        [ValidateNotNullOrEmpty]
        [Alias( "cr" )]
        public ComputerRole ComputerRole
        {
            set { Parameters.Set(ParameterId.ComputerRole, value); }
        }

        [Parameter]
        [ValidateNotNullOrEmpty]
        [Alias( "mby" )]
        public Data.IdentityParameter ManagedBy
        {
            set { Parameters.Set(ParameterId.ManagedBy, value); }
        }

        /// <summary>
        /// This parameter uses ValidateNotNull rather than ValidateNotNullOrEmpty, so unlike
        /// DnsName an empty string passes validation and is stored. The ComputerName alias also
        /// binds here.
        /// </summary>
        [Parameter]
        [ValidateNotNull]
        [Alias( "san", "ComputerName" )]
        public string SamAccountName
        {
            set { Parameters.Set(ParameterId.SamAccountName, value); }
        }

        [Parameter]
        [ValidateNotNullOrEmpty]
        [Alias( "dns", "dNSHostName" )]
        public string DnsName
        {
            set { Parameters.Set(ParameterId.DnsName, value); }
        }

        [Parameter]
        [ValidateNotNullOrEmpty]
        [Alias( "loc" )]
        public string Location
        {
            set { Parameters.Set(ParameterId.Location, value); }
        }

        [Parameter]
        [ValidateNotNullOrEmpty]
        [Alias( "osn", "operatingSystem" )]
        public string OSName
        {
            set { Parameters.Set(ParameterId.OSName, value); }
        }

        [Parameter]
        [ValidateNotNullOrEmpty]
        [Alias( "osv", "operatingSystemVersion" )]
        public string OSVersion
        {
            set { Parameters.Set(ParameterId.OSVersion, value); }
        }

        [Parameter]
        [ValidateNotNullOrEmpty]
        [Alias( "oss", "operatingSystemServicePack" )]
        public string OSServicePack
        {
            set { Parameters.Set(ParameterId.OSServicePack, value); }
        }

        #endregion Parameters

        #region BaseCmdlet specialization

        protected override void BeginProcessing()
        {
            // The command is built here rather than earlier because parameter binding finishes
            // before BeginProcessing. At this point Parameters already holds every value given on
            // the command line.
            _command = new GetComputerCommand(GetEnvironment(), Parameters);
            _command.BeginProcessing();
        }

        /// <summary>
        /// Record carries the per-input values, and the same command instance receives each one in
        /// turn.
        /// </summary>
        protected override void ProcessRecord() { _command.ProcessRecord(Record); }

        #endregion BaseCmdlet specialization
    }
}
