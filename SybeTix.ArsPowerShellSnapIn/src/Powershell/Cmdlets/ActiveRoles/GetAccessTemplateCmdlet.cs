/*
 * Implements Get-QARSAccessTemplate: the inherited search options and the Predefined filter are
 * gathered into Parameters and handed once to a GetAccessTemplateCommand in BeginProcessing, and
 * each pipeline Record is then forwarded to that command in ProcessRecord.
 */
using System.Management.Automation;
using System.DirectoryServices;
using SybeTix.ArsPowerShellSnapIn.Data;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic;

namespace SybeTix.ArsPowerShellSnapIn.Powershell.Cmdlets.ActiveRoles
{
    [Cmdlet ( "Get", "QARSAccessTemplate" )]
    public class GetAccessTemplateCmdlet : BaseGetObjectCmdlet
    {
        private GetAccessTemplateCommand _command;

        [Parameter]
        public bool Predefined
        {
            set
            {
                Parameters.Set ( ParameterId.Predefined, value );
            }
        }

        /// <summary>
        /// Must run before ProcessRecord, which uses the command created here.
        /// </summary>
        protected override void BeginProcessing ()
        {
            _command = new GetAccessTemplateCommand ( GetEnvironment (), Parameters);
            _command.BeginProcessing ();
        }

        protected override void ProcessRecord ()
        {
            _command.ProcessRecord ( Record );
        }

    }
}
