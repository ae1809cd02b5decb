using System;
using System.Management.Automation;
using SybeTix.ArsPowerShellSnapIn.Data;
using System.DirectoryServices;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic;

namespace SybeTix.ArsPowerShellSnapIn.Powershell.Cmdlets
{
    /// <summary>
    /// Retrieves basics ADS object.
    /// </summary>
    public class BaseGetObjectCmdlet : BaseGetCmdlet
    {
        #region Parameters

        /// <summary>
        /// Specifies one or more directory objects to be used as search root for the directory search operation.
        /// </summary>
        [Parameter]
        [ValidateNotNullOrEmpty]
        [Alias("OrganizationalUnit", "OU", "Parent")]
        public IdentityParameter[] SearchRoot
        {
            // The roots are stored as one array for the whole run and are not bound per record.
            set
            {
                Parameters.Set(ParameterId.SearchRoot, value);
            }
        }

        /// <summary>
        /// Specifies the scope of the directory search operation.
        /// Can be one of the following:
        /// Base
        /// OneLevel
        /// Subtree
        /// </summary>
        [Alias("ss", "scope")]
        [ValidateNotNullOrEmpty]
        [Parameter]
        public SearchScope SearchScope
        {
            set
            {
                Parameters.Set(ParameterId.SearchScope, value);
            }
        }

        /// <summary>
        /// Specifies an attribute scope query in Object.Attribute format (for example, user.department) or directly (for example, department) - a part of requested directory object to be returned in the pipeline.
        /// </summary>
        [Alias("ASQ")]
        [Parameter]
        [ValidateNotNullOrEmpty]
        public string AttributeScopeQuery
        {
            set { Parameters.Set(ParameterId.AttributeScopeQuery, value); }
        }
        #endregion

    }
}
