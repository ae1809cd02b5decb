/*
 * Finds access template links by driving the generic object search. Each parameter setter stores
 * its value in the inherited Parameters under its own id. BeginProcessing adds the fixed object
 * type and a default search root, then the three pipeline stages each hand off to the command
 * registered as "Object.Get". Each stage resolves that command from the container again, so any
 * state carried from one stage to the next depends on the container giving back the same instance.
 */
using Microsoft.Practices.Unity;
using System.Management.Automation;

using SybeTix.ArsPowerShellSnapIn.BusinessLogic;
using SybeTix.ArsPowerShellSnapIn.Data;

namespace SybeTix.ArsPowerShellSnapIn.Powershell.Cmdlets.ActiveRoles
{
    /// <summary>
    /// Lists access template links as objects of type "edsACE" through the generic object search.
    /// </summary>
    [Cmdlet( VerbsCommon.Get, "QARSAccessTemplateLink" )]
    public class GetATLinkCmdlet : BaseGetObjectCmdlet
    {
        #region Optional parameters

        /// <summary>
        /// The parameters have setters only, so values reach the search solely through Parameters.
        /// </summary>
        [Parameter]
        [ValidateNotNullOrEmpty]
        public IdentityParameter[] DirectoryObject
        {
            set
            {
                Parameters.Set( ParameterId.DirectoryObject, value );
            }
        }


        [Parameter]
        [ValidateNotNullOrEmpty]
        public IdentityParameter[] Trustee
        {
            set
            {
                Parameters.Set( ParameterId.Trustee, value );
            }
        }


        [Parameter]
        [ValidateNotNullOrEmpty]
        public IdentityParameter[] AccessTemplate
        {
            set
            {
                Parameters.Set( ParameterId.AccessTemplate, value );
            }
        }


        /// <summary>
        /// Enabled and Disabled are stored under separate ids; how setting both combines is left to
        /// the search command.
        /// </summary>
        [Parameter]
        public SwitchParameter Enabled
        {
            set
            {
                Parameters.Set( ParameterId.LinkEnabled, value );
            }
        }


        [Parameter]
        public SwitchParameter Disabled
        {
            set
            {
                Parameters.Set( ParameterId.LinkDisabled, value );
            }
        }


        /// <summary>
        /// The ATLinkFlags value is stored as given under LinkFlags, so any combination of flags
        /// passes through unchanged.
        /// </summary>
        [Parameter]
        public ATLinkFlags AppliedTo
        {
            set
            {
                Parameters.Set( ParameterId.LinkFlags, value );
            }
        }


        /// <summary>
        /// Being a bool rather than a switch, it needs an explicit value, and false is stored just
        /// as true is.
        /// </summary>
        [Parameter]
        public bool SynchronizedToAD
        {
            set
            {
                Parameters.Set( ParameterId.SynchronizedWithAD, value );
            }
        }


        [Parameter]
        public bool Predefined
        {
            set
            {
                Parameters.Set( ParameterId.Predefined, value );
            }
        }
        #endregion
        #region Overriding of cmdlet processing

        protected override void BeginProcessing()
        {
            // The Active Roles server requirement is checked before any parameter is touched.
            GetContainer().Resolve<IRequirementsValidator>().ActiveRolesServer();
            // Must be set before BeginProcessing hands Parameters to the command, which reads them
            // only once.
            Parameters.Set( ParameterId.Type, "edsACE" );

            // Falls back to the link container only when no SearchRoot was supplied.
            if ( Parameters.Get (ParameterId.SearchRoot ).IsEmpty )
            {
                // FromDN turns the fixed link-container DN into an identity, so it can stand where
                // a user-supplied SearchRoot would.
                Parameters.Set( ParameterId.SearchRoot, IdentityParameter.FromDN( @"CN=AT Links,CN=Configuration" ) );
            }

            ICommand command = GetContainer().Resolve<ICommand>( "Object.Get" );
            command.BeginProcessing( Parameters );
        }


        protected override void ProcessRecord()
        {
            ICommand command = GetContainer().Resolve<ICommand>( "Object.Get" );
            // Each pipeline record is passed on as it arrives; this cmdlet does no filtering of
            // its own.
            command.ProcessRecord( Record );
        }


        protected override void EndProcessing()
        {
            ICommand command = GetContainer().Resolve<ICommand>( "Object.Get" );
            // End of pipeline is passed through as well, so whatever the command holds back until
            // EndProcessing is written here.
            command.EndProcessing();
        }
        #endregion
    }
}
