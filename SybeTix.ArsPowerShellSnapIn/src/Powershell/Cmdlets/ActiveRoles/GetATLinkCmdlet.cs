/*
 * Implements Get-QARSAccessTemplateLink as a thin front end that does no filtering itself. Each
 * bound filter is copied into the inherited Parameters collection under its own ParameterId: the
 * directory object, trustee and template identities, and the enabled, disabled, applied-to,
 * synchronized and predefined flags. BeginProcessing hands that collection to a new
 * GetATLinkCommand once. ProcessRecord then forwards each pipeline Record to that command, so all
 * filtering and output happen there.
 */
using System.Management.Automation;
using System.DirectoryServices;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands;
using SybeTix.ArsPowerShellSnapIn.Data;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic;

namespace SybeTix.ArsPowerShellSnapIn.Powershell.Cmdlets.ActiveRoles
{
    [Cmdlet ( "Get", "QARSAccessTemplateLink" )]
    public class GetATLinkCmdlet : BaseGetObjectCmdlet
    {
        /// <summary>
        /// Created in BeginProcessing and reused for every record, so ProcessRecord depends on
        /// BeginProcessing having run first.
        /// </summary>
        private GetATLinkCommand _command;

        [ValidateNotNullOrEmpty]
        [Parameter]
        public IdentityParameter[] DirectoryObject
        {
            set
            {
                Parameters.Set(ParameterId.DirectoryObject, value);
            }
        }

        [ValidateNotNullOrEmpty]
        [Parameter]
        public IdentityParameter[] Trustee
        {
            set
            {
                Parameters.Set(ParameterId.Trustee, value);
            }
        }

        [ValidateNotNullOrEmpty]
        [Parameter]
        public IdentityParameter[] AccessTemplate
        {
            set
            {
                Parameters.Set(ParameterId.AccessTemplate, value);
            }
        }

        /// <summary>
        /// Enabled and Disabled are kept under separate ids instead of one flag. Supplying neither
        /// leaves both entries untouched rather than recording a false value.
        /// </summary>
        [Parameter]
        public SwitchParameter Enabled
        {
            set
            {
                Parameters.Set(ParameterId.LinkEnabled, value);
            }
        }

        [Parameter]
        public SwitchParameter Disabled
        {
            set
            {
                Parameters.Set(ParameterId.LinkDisabled, value);
            }
        }

        [Parameter]
        public ATLinkFlags AppliedTo
        {
            set 
            {
                Parameters.Set(ParameterId.LinkFlags, value);
            }
        }

        [Parameter]
        public bool SynchronizedToAD
        {
            set
            {
                Parameters.Set(ParameterId.SynchronizedWithAD, value);
            }
        }

        [Parameter]
        public bool Predefined
        {
            set
            {
                Parameters.Set(ParameterId.Predefined, value);
            }
        }

        /// <summary>
        /// PowerShell binds command-line parameters before this runs, so Parameters already holds
        /// every command-line option when it is handed to the command.
        /// </summary>
        protected override void BeginProcessing ()
        {
            _command = new GetATLinkCommand ( GetEnvironment (), Parameters );
            _command.BeginProcessing ();
        }

        protected override void ProcessRecord ()
        {
            _command.ProcessRecord ( Record );
        }

    }
}
