/*
 * Finds access template objects by running the general object query with a fixed object type and a
 * default search root. BeginProcessing first resolves a requirements validator and calls its
 * ActiveRolesServer check, then fills in the type and search root and hands the invocation-wide
 * Parameters to the "Object.Get" command. ProcessRecord passes each pipeline Record to that
 * command, and EndProcessing closes it. Each stage resolves the command by name from the container
 * again.
 */
using Microsoft.Practices.Unity;
using System.Management.Automation;

using SybeTix.ArsPowerShellSnapIn.BusinessLogic;
using SybeTix.ArsPowerShellSnapIn.Data;

namespace SybeTix.ArsPowerShellSnapIn.Powershell.Cmdlets.ActiveRoles
{
    [Cmdlet( VerbsCommon.Get, "QARSAccessTemplate" )]
    public class GetAccessTemplateCmdlet : BaseGetObjectCmdlet
    {
        #region Optional parameters

        [Parameter]
        public bool Predefined
        {
            set
            {
                // Write-only: the flag goes into Parameters under ParameterId.Predefined and is
                // read later by the resolved command.
                Parameters.Set( ParameterId.Predefined, value );
            }
        }
        #endregion
        #region Overriding of cmdlet processing

        protected override void BeginProcessing()
        {
            GetContainer().Resolve<IRequirementsValidator>().ActiveRolesServer();
            // Set without checking for an earlier value, so this cmdlet only ever queries
            // edsAccessTemplate objects.
            Parameters.Set( ParameterId.Type, "edsAccessTemplate" );

            // A SearchRoot the caller supplied is kept; the configuration container is used only
            // when none was given.
            if ( Parameters.Get (ParameterId.SearchRoot ).IsEmpty )
            {
                Parameters.Set( ParameterId.SearchRoot, IdentityParameter.FromDN( @"CN=Access Templates,CN=Configuration" ) );
            }

            // The same registration name must be used in all three stages.
            ICommand command = GetContainer().Resolve<ICommand>( "Object.Get" );
            command.BeginProcessing( Parameters );
        }


        protected override void ProcessRecord()
        {
            ICommand command = GetContainer().Resolve<ICommand>( "Object.Get" );
            command.ProcessRecord( Record );
        }


        protected override void EndProcessing()
        {
            ICommand command = GetContainer().Resolve<ICommand>( "Object.Get" );
            command.EndProcessing();
        }
        #endregion
    }
}
