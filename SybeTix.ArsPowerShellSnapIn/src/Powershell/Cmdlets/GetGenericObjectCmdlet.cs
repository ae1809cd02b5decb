/*
 * Gets directory objects of any kind, with the Type parameter (alias ty) added to the inherited
 * filters. BeginProcessing creates the command through GetObjectCommand.Create from the
 * environment and the bound Parameters, then feeds it each record.
 */
using System;
using System.DirectoryServices;
using System.Management.Automation;

using SybeTix.ArsPowerShellSnapIn.BusinessLogic;

namespace SybeTix.ArsPowerShellSnapIn.Powershell.Cmdlets
{
    [Cmdlet(VerbsCommon.Get, "MELLEZOObject")]
    public class GetGenericObjectCmdlet : BaseGetActiveDirectoryObjectCmdlet
    {
        #region Internal variables

        private BusinessLogic.Commands.GetObjectCommand _command;

        #endregion Internal variables

        #region Parameters

        [Parameter]
        [ValidateNotNullOrEmpty]
        [Alias("ty")]
        public string Type
        {
            set { Parameters.Set(ParameterId.Type, value); }
        }

        #endregion Parameters

        protected override void BeginProcessing()
        {
            _command = BusinessLogic.Commands.GetObjectCommand.Create(GetEnvironment(), Parameters);
            _command.BeginProcessing();
        }

        protected override void ProcessRecord() { _command.ProcessRecord(Record); }

        /// <summary>
        /// The empty override means no end-phase work runs here, and the base class's EndProcessing
        /// is not called.
        /// </summary>
        protected override void EndProcessing()
        {
        }        
    }
}
