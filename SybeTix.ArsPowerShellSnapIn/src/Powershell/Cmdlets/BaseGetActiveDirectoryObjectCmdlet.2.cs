/*
 * Abstract base that adds optional Active Directory filter parameters to the get-object cmdlets.
 * Each property is write-only and stores its bound value in the shared Parameters collection under
 * its own ParameterId. A derived cmdlet then passes that collection to its command in
 * BeginProcessing. The four membership filters cover direct and indirect membership, each in an
 * including and an excluding form.
 */
using System.DirectoryServices;
using System.Management.Automation;

using SybeTix.ArsPowerShellSnapIn.BusinessLogic;
using SybeTix.ArsPowerShellSnapIn.Data;

namespace SybeTix.ArsPowerShellSnapIn.Powershell.Cmdlets
{
    public abstract class BaseGetActiveDirectoryObjectCmdlet : BaseGetObjectCmdlet
    {
        #region Optional parameters

        /// <summary>
        /// ValidateNotNullOrEmpty makes PowerShell reject a null or empty array before this setter
        /// runs, and the same holds for the other membership filters.
        /// </summary>
        [Parameter]
        [ValidateNotNullOrEmpty]
        public IdentityParameter[] MemberOf
        {
            set
            {
                Parameters.Set( ParameterId.MemberOf, value );
            }
        }

        [Parameter]
        [ValidateNotNullOrEmpty]
        public IdentityParameter[] IndirectMemberOf
        {
            set
            {
                Parameters.Set( ParameterId.IndirectMemberOf, value );
            }
        }


        [Parameter]
        [ValidateNotNullOrEmpty]
        public IdentityParameter[] NotMemberOf
        {
            set
            {
                Parameters.Set( ParameterId.NotMemberOf, value );
            }
        }


        [Parameter]
        [ValidateNotNullOrEmpty]
        public IdentityParameter[] NotIndirectMemberOf
        {
            set
            {
                Parameters.Set( ParameterId.NotIndirectMemberOf, value );
            }
        }


        /// <summary>
        /// Also accepted as -Deleted.
        /// </summary>
        [Parameter]
        [Alias( "Deleted" )]
        public SwitchParameter Tombstone
        {
            set
            {
                Parameters.Set( ParameterId.Tombstone, value );
            }
        }


        /// <summary>
        /// Stored under ParameterId.ShowRecycled, not under an id that matches the property name.
        /// </summary>
        [Parameter]
        public SwitchParameter Recycled
        {
            set
            {
                Parameters.Set( ParameterId.ShowRecycled, value );
            }
        }


        /// <summary>
        /// Accepted as -OriginalContainer or -OriginalOU as well.
        /// </summary>
        [Parameter]
        [Alias( "OriginalContainer", "OriginalOU" )]
        public IdentityParameter LastKnownParent
        {
            set
            {
                Parameters.Set( ParameterId.LastKnownParent, value );
            }
        }


        /// <summary>
        /// Takes the System.DirectoryServices SecurityMasks enum value as given.
        /// </summary>
        [Parameter]
        public SecurityMasks SecurityMask
        {
            set
            {
                Parameters.Set( ParameterId.SecurityMask, value );
            }
        }
        #endregion
    }
}
