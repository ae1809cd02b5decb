/*
 * Adds search placement on top of the shared Get options: the root identity, search scope and
 * attribute scope query are each stored in the inherited Parameters collection for the derived
 * cmdlet's command to read.
 */
using System.Management.Automation;
using System.DirectoryServices;
using SybeTix.ArsPowerShellSnapIn.Data;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic;

namespace SybeTix.ArsPowerShellSnapIn.Powershell.Cmdlets
{
    public class BaseGetObjectCmdlet : BaseGetCmdlet
    {
        #region Global Options

        #region Navigation

        /// <summary>
        /// OrganizationalUnit, OU and Parent are aliases, so all three names bind to the single
        /// SearchRoot entry.
        /// </summary>
        [Alias ("OrganizationalUnit", "OU", "Parent")]
        [Parameter]
        [ValidateNotNullOrEmpty]
        public IdentityParameter SearchRoot
        {
            set
            {
                Parameters.Set (ParameterId.SearchRoot, value);
            }
        }

        #endregion

        #region Search

        [Alias ("ss", "scope")]
        [ValidateNotNullOrEmpty]
        [Parameter]
        public SearchScope SearchScope
        {
            set
            {
                Parameters.Set (ParameterId.SearchScope, value);
            }
        }

        [Alias ("ASQ")]
        [ValidateNotNullOrEmpty]
        [Parameter]
        public string AttributeScopeQuery
        {
            set
            {
                Parameters.Set (ParameterId.AttributeScopeQuery, value);
            }
        }

        #endregion

        #endregion

    }
}
