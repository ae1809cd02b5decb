/*
 * Declares the membership, deleted-object and security-mask filters shared by the directory object
 * retrieval cmdlets that derive from this abstract class. Each set-only property forwards its
 * bound value into the inherited Parameters collection under its own ParameterId, and the derived
 * cmdlets hand that collection to their command in BeginProcessing.
 */
using System.DirectoryServices;
using System.Management.Automation;

using SybeTix.ArsPowerShellSnapIn.BusinessLogic;

namespace SybeTix.ArsPowerShellSnapIn.Powershell.Cmdlets
{
      public abstract class BaseGetActiveDirectoryObjectCmdlet : BaseGetObjectCmdlet
      {
          #region Parameters          

          /// <summary>
          /// The four membership filters each take an array of identities. ValidateNotNullOrEmpty
          /// rejects null and empty arrays at binding time, before the setter runs.
          /// </summary>
          [Parameter]
          [ValidateNotNullOrEmpty]
          public Data.IdentityParameter[] MemberOf
          {
              set { Parameters.Set(ParameterId.MemberOf, value); }
          }

          [Parameter]
          [ValidateNotNullOrEmpty]
          public Data.IdentityParameter[] IndirectMemberOf
          {
              set { Parameters.Set(ParameterId.IndirectMemberOf, value); }
          }

          [Parameter]
          [ValidateNotNullOrEmpty]
          public Data.IdentityParameter[] NotMemberOf
          {
              set { Parameters.Set(ParameterId.NotMemberOf, value); }
          }

          [Parameter]
          [ValidateNotNullOrEmpty]
          public Data.IdentityParameter[] NotIndirectMemberOf
          {
              set { Parameters.Set(ParameterId.NotIndirectMemberOf, value); }
          }

          /// <summary>
          /// The setter runs only when -Tombstone or -Deleted appears on the command line,
          /// including the explicit -Tombstone:$false form.
          /// </summary>
          [Parameter]
          [Alias( "Deleted" )]
          public SwitchParameter Tombstone
          {
              set { Parameters.Set(ParameterId.Tombstone, value); }
          }

          [Parameter]
          [Alias( "OriginalContainer", "OriginalOU" )]
          public Data.IdentityParameter LastKnownParent
          {
              set { Parameters.Set(ParameterId.LastKnownParent, value); }
          }

          [Parameter]
          public SecurityMasks SecurityMask
          {
              set { Parameters.Set(ParameterId.SecurityMask, value); }
          } 
          #endregion Parameters
    }
}
