/*
 * Implements Get-MELLEZOGroupMember. The group identity is mandatory and is rebound into Record
 * for each pipeline object, while Indirect and Type go into Parameters. BeginProcessing builds one
 * GetGroupMemberCommand from those options, and ProcessRecord passes it each Record.
 */
using System;
using System.Management.Automation;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands;
using SybeTix.ArsPowerShellSnapIn.Data;

namespace SybeTix.ArsPowerShellSnapIn.Powershell.Cmdlets
{
    [Cmdlet (VerbsCommon.Get, "MELLEZOGroupMember")]
    public class GetGroupMemberCmdlet : BaseGetCmdlet
    {
        private GetGroupMemberCommand _command;

        /// <summary>
        /// Redeclared with new to make Identity mandatory. Unlike the base version, it binds only
        /// whole pipeline values, not an input object's property by name. It uses the same Record
        /// slot as the base property.
        /// </summary>
        [ValidateNotNullOrEmpty]
        [Parameter (Position = 0, Mandatory = true, ValueFromPipeline = true)]
        public new IdentityParameter Identity
        {
            get
            {
                ParameterValue value = Record.Get ( ParameterId.Identity );

                return ( !value.IsEmpty ? ( IdentityParameter ) value.Value : null );
            }

            set
            {
                Record.Set ( ParameterId.Identity, value );
            }
        }

        [Alias ("Nested")]
        [Parameter]
        public SwitchParameter Indirect
        {
            set
            {
                Parameters.Set (ParameterId.Nested, value);
            }
        }

        [Alias ("ty")]
        [ValidateNotNullOrEmpty]
        [Parameter]
        public string Type
        {
            set
            {
                Parameters.Set (ParameterId.Type, value);
            }
        }

        protected override void BeginProcessing ()
        {
            _command = new GetGroupMemberCommand ( GetEnvironment (), Parameters );
            _command.BeginProcessing ();
        }

        protected override void ProcessRecord ()
        {
            _command.ProcessRecord ( Record );
        }

    }
}
