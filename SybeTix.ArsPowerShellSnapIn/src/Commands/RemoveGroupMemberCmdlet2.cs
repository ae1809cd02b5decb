/*
 * Removes members from one group. ProcessRecord resolves the group identity to a DN, throwing when
 * that fails, and builds one object cache for the group. Each member identity that passes
 * ShouldProcess is written to output and, if CheckMembership agrees, queued for removal on that
 * cache, either as a deleted member value or through a SID path. A single Save with the caller's
 * controls then writes all removals. After that the operation ID and status go into session
 * variables, and a pending operation raises a warning.
 */
using Microsoft.Practices.Unity;
namespace SybeTix.ArsPowerShellSnapIn.Commands
{
    using System.Collections;
    using System.Collections.Generic;
    using System.Management.Automation;

    using SybeTix.ArsPowerShellSnapIn.Data;
    using SybeTix.ArsPowerShellSnapIn.Powershell;
    using SybeTix.ArsPowerShellSnapIn.Powershell.Environment;
    using SybeTix.ArsPowerShellSnapIn.BusinessLogic;
    using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory;
    using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.Classes;
    using SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Operations;
    using SybeTix.ArsPowerShellSnapIn.DirectoryAccess;
    using SybeTix.ArsPowerShellSnapIn.UI;

    [Cmdlet(VerbsCommon.Remove, "MELLEZOGroupMember", SupportsShouldProcess = true)]
    public class RemoveGroupMemberCmdlet2 : AdsiConnectionBasedCmdlet
    {
        /// <summary>
        /// Backs Identity; ProcessRecord reads both its Identity and its Value.
        /// </summary>
        private IdentityParameter targetIdentity;

        #region Parameters

        [Parameter(Position = 0, Mandatory = true, ValueFromPipeline = true)]
        [ValidateNotNullOrEmpty]
        public IdentityParameter Identity
        {
            get { return targetIdentity; }
            set { targetIdentity = value; }
        }

        [Alias("m")]
        [Parameter(Position = 1, Mandatory = true, ValueFromPipeline = true)]
        [ValidateNotNullOrEmpty]
        public IdentityParameter[] Member { get; set; }

        [Parameter]
        [ValidateNotNullOrEmpty]
        [Alias("ctrl")]
        public Hashtable Control { get; set; }

        #endregion

        #region Methods

        //===================================================================
        // CheckMembership
        //===================================================================
        private bool CheckMembership(string groupDN, IGenericDirectoryObject member)
        {
            IDirectory directory = GetContainer().Resolve<IDirectory>();

            // On an Adam server no membership test is made and true is returned, so every member
            // goes on to removal.
            if (directory.ServerType == ServerType.Adam)
            {
                return true;
            }

            return ObjectIsMemberOf(groupDN, member);
        }

        //===================================================================
        // ProcessRecord
        //===================================================================
        protected override void ProcessRecord()
        {
            IIdentityDNResolver dnResolver = GetContainer().Resolve<IIdentityDNResolver>();
            IObjectCacheBuilder cacheBuilder = GetContainer().Resolve<IObjectCacheBuilder>();
            IClassFactory objectFactory = GetContainer().Resolve<IClassFactory>();
            ISessionVariables liveEnvironment = GetContainer().Resolve<ISessionVariables>();

            // Controls are built once from the Control hashtable and used only by the single Save
            // after the loop.
            IEnumerable<IControl> controls = GetControls(Control);
            string resolvedDN = dnResolver.GetDN(targetIdentity.Identity);

            // ThrowOnInvalidIdentity always throws, so nothing below runs with a null DN.
            if (resolvedDN == null)
            {
                CommonExceptionHelpers.ThrowOnInvalidIdentity(targetIdentity.Value);
            }

            IObjectCache cache = cacheBuilder.FromDN(resolvedDN);
            // target wraps the same cache that later receives the removals, and its OperationID
            // and OperationStatus are read only after Save.
            ITopClass target = objectFactory.GetTop(cache);

            foreach (IGenericDirectoryObject current in GetObjectListForIdentities(this.Member))
            {
                // Declined members are skipped entirely: they are neither written out nor removed.
                if (!ShouldProcess(current.DN))
                {
                    continue;
                }

                // Written before the membership test, so members that are not in the group still
                // appear in the output.
                WriteObject(current);

                if (CheckMembership(resolvedDN, current))
                {
                    //regular members (i.e users, computers etc) store their DN in the member attribute
                    if ((current.Sid == null) ||
                        IsParentChild(resolvedDN, current.DN))                 // or parent-child relation
                    {
                        cache.DeleteAttributeValue("member", current.DN);
                    }
                    else
                    {
                        //foreign security principals store their DN in the respective attribute of the FSP object,
                        //therefore we should remove them by using their AdsPath:
                        cache.RemoveMember(string.Format("LDAP://<SID={0}>", current.Sid));
                    }
                }
            }

            //here we persist changes.
            cache.Save(controls);

            // Stores this operation's ID and status in the session variables, replacing the
            // earlier values.
            liveEnvironment.LastOperationID = target.OperationID;
            liveEnvironment.LastOperationStatus = target.OperationStatus;

            // A Pending status leads to a warning, not an error, built from the group DN and the
            // operation ID.
            if (target.OperationStatus == OperationStatus.Pending)
            {
                string warning = string.Format(StringTable.WarningOperationWasSubmittedForApproval, resolvedDN, target.OperationID);
                WriteWarning(warning);
            }
        }

        #endregion
    }
}
