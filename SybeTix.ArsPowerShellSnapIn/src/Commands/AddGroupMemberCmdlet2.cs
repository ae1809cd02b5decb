/*
 * Adds members to a directory group as a PowerShell cmdlet. For each pipeline record it resolves
 * the group identity to a DN and loads the group into one object cache. It then queues a member
 * addition in that cache for each member the user confirms. All additions go to the directory in a
 * single Save call with the optional controls. Afterwards the operation ID and status go into
 * session variables, and a warning is written when the change awaits approval.
 */
using Microsoft.Practices.Unity;
namespace SybeTix.ArsPowerShellSnapIn.Commands
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using System.Management.Automation;
    using System.Security.Principal;

    using BusinessLogic;
    using BusinessLogic.Directory;
    using BusinessLogic.Directory.Classes;

    using Data;
    using Common;

    using Powershell.Environment;

    using DirectoryAccess;

    using UI;

    /// <summary>
    /// SupportsShouldProcess lets -WhatIf and -Confirm filter individual members through the
    /// ShouldProcess call in ProcessRecord.
    /// </summary>
    [Cmdlet(VerbsCommon.Add, "MELLEZOGroupMember", SupportsShouldProcess = true)]
    public class AddGroupMemberCmdlet2 : AdsiConnectionBasedCmdlet
    {
        #region Parameters
        
        private IdentityParameter targetIdentity;

        [Parameter(
            Position = 0,
            Mandatory = true,
            ValueFromPipeline = true
        )]
        [ValidateNotNullOrEmpty]
        public IdentityParameter Identity
        {
            get { return targetIdentity; }
            set { targetIdentity = value; }
        }

        [Parameter(
            Position = 1,
            Mandatory = true,
            ValueFromPipeline = true
        )]
        [ValidateNotNullOrEmpty]
        [Alias("m")]
        public IdentityParameter[] Member
        {
            get;
            set;
        }

        [Parameter]
        [Alias("ctrl")]
        [ValidateNotNullOrEmpty]
        public Hashtable Control
        {
            get;
            set;
        }

        #endregion /* Parameters */

        #region Helpers

        /// <summary>
        /// Returns true when the member should be added: on an AD LDS server always, otherwise only
        /// when the member is not already in the group, so existing members are not added twice.
        /// </summary>
        private bool CheckMembership(string groupDN, IGenericDirectoryObject member)
        {
            var directory = GetContainer().Resolve<IDirectory>();
            if (ServerType.ADLDS == directory.ServerType)
                return true; // it's probably too expensive and not worth it to check
            else
                return !ObjectIsMemberOf(groupDN, member);
        }

        #endregion /* helpers */

        protected override void ProcessRecord()
        {
            var idResolver = GetContainer().Resolve<IIdentityDNResolver>();
            var fact = GetContainer().Resolve<IObjectCacheBuilder>();
            var cf = GetContainer().Resolve<IClassFactory>();
            var vars = GetContainer().Resolve<ISessionVariables>();

            // The second argument limits resolution to group objects; a null DN means the identity
            // did not resolve.
            string groupDN = idResolver.GetDN(targetIdentity.Identity, "group");
            if (null == groupDN)
            {
                CommonExceptionHelpers.ThrowOnInvalidIdentity(targetIdentity.Value);
            }

            // The top and group wrappers both read the same cache, so objWrapper can report the
            // operation ID and status produced by the Save below.
            IObjectCache cache = fact.FromDN(groupDN);
            ITopClass objWrapper = cf.GetTop(cache);
            IGroupClass groupWrapper = cf.GetGroup(cache);
            IEnumerable<IControl> controls = GetControls(Control);

            // The Where is lazy, so the -Confirm prompt for each member appears as the loop
            // reaches it.
            var objectList = this.GetObjectListForIdentities(Member)
                .Where(principal => ShouldProcess(principal.DN));

            foreach (var member in objectList)
            {
                // Case-insensitive DN match; the error is non-terminating and the loop continues,
                // so the other members are still processed.
                if (String.Equals(groupDN, member.DN, StringComparison.InvariantCultureIgnoreCase))
                {
                    Exception exception = new Exception("A group cannot be made a member of itself.");
                    ErrorRecord errorRecord = new ErrorRecord(exception, "", ErrorCategory.InvalidArgument, groupDN);

                    WriteError(errorRecord);
                    continue;
                }

                // Emitted before the membership check, so members that are already in the group
                // also appear in the output.
                WriteObject(member);
                if (this.CheckMembership(groupDN, member))
                {
                    // if member has a sid and if group is in domain then add sid-based member dn to
                    // group. Otherwise AD translates sids into relative RFM-based dn that confuses various parts
                    // of PAA and AD. i.e it becomes: CN=<SID=S-...>,<group_partition_dn>
                    if (member.Sid == null || IsParentChild(groupDN, member.DN))
                    {
                        cache.AddAttributeValue("member", member.DN);
                    }
                    else
                    {
                        var dUser = cf.GetUser(member.Cache);
                        // No member value is added when this group is the user's primary group,
                        // which is expressed by primaryGroupID rather than by the member
                        // attribute.
                        if (dUser.PrimaryGroupId != groupWrapper.PrimaryGroupToken)
                        {
                            cache.AddMember(String.Format("LDAP://<SID={0}>", member.Sid));
                        }
                    }
                }
                
            }

            // Nothing reaches the directory until this point, and it runs even when every member
            // was skipped.
            cache.Save(controls);

            vars.LastOperationID = objWrapper.OperationID;
            vars.LastOperationStatus = objWrapper.OperationStatus;

            // For a pending operation, the warning reports the group DN and the operation ID so
            // the approval can be tracked.
            if (objWrapper.OperationStatus == BusinessLogic.ManagementHistory.Operations.OperationStatus.Pending)
            {
                string msg = string.Format(StringTable.WarningOperationWasSubmittedForApproval, groupDN, objWrapper.OperationID);
                WriteWarning(msg);
            }
        }
    }
}
