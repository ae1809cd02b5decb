/*
 * Removes one or more members from a group. The group comes either from a piped object, which must
 * already be a LegacyGroupObject, or from an identity looked up with class group. All -Member
 * identities are resolved before any change, each member is confirmed with ShouldProcess and
 * written to output, and only members that ObjectIsMemberOf reports as current are queued. Queued
 * DNs are deleted from the member attribute in a single PutEx call, followed by one commit whose
 * failure is reported as a warning.
 */
using System;
using System.Collections.Generic;
using System.Management.Automation;
using SybeTix.ArsPowerShellSnapIn.Data;
using SybeTix.ArsPowerShellSnapIn.DirectoryAccess;

namespace SybeTix.ArsPowerShellSnapIn.Cmdlets
{
    [Cmdlet(VerbsCommon.Remove, "MELLEZOGroupMember", SupportsShouldProcess = true)]
    public class RemoveGroupMemberCmdlet2 : AdsiConnectionBasedCmdlet
    {
        IdentityParameter _targetIdentity;
        IdentityParameter[] _memberIdentities;

        [ValidateNotNullOrEmpty]
        [Parameter(Position = 0, Mandatory = true, ValueFromPipeline = true)]
        public IdentityParameter Identity
        {
            get { return _targetIdentity; }
            set { _targetIdentity = value; }
        }

        [Alias("m")]
        [Parameter(Position = 1, Mandatory = true, ValueFromPipeline = true)]
        [ValidateNotNullOrEmpty]
        public IdentityParameter[] Member
        {
            get { return _memberIdentities; }
            set { _memberIdentities = value; }
        }

        /// <summary>
        /// Resolves every -Member identity through the connection; the first unresolved one throws
        /// ArgumentException, so nothing is removed when any member is unknown, and the returned
        /// list keeps the input order.
        /// </summary>
        private List<LegacyDirectoryObject> GetObjects()
        {
            ArsConnection con = GetConnection();

            List<LegacyDirectoryObject> objects = new List<LegacyDirectoryObject>();

            foreach (IdentityParameter identity in _memberIdentities)
            {
                LegacyDirectoryObject legacyObject = con.GetObject(identity);
                if (legacyObject == null)
                    CommonExceptionHelpers.ThrowOnInvalidIdentity(identity.Value);
                else
                    objects.Add(legacyObject);
            }

            return objects;
        }

        /// <summary>
        /// Uses the base ObjectIsMemberOf so that only DNs currently in the group reach the delete
        /// list.
        /// </summary>
        private bool CheckMembership(string groupDN, string objectDN)
        {
            return ObjectIsMemberOf(groupDN, objectDN);
        }

        protected override void ProcessRecord()
        {
            ArsConnection con = GetConnection();

            LegacyGroupObject groupObject = null;
            // A piped object keeps the class and attributes it was bound with, so anything other
            // than a group is refused with a message naming its class.
            if (_targetIdentity.Format == NameFormat.ArsDirectoryObject)
            {
                // The incoming directory object  has been already bound to the source, 
                // thus its class and attributes  are from that source.
                groupObject = _targetIdentity.LegacyObject as LegacyGroupObject;
                if (groupObject == null)
                {
                    string errorMessage = string.Format(
                        "The input object is of an unsupported class: <{0}>. This cmdlet supports only <{1}> objects.",
                        _targetIdentity.LegacyObject.ClassName,
                        "group");
                    throw new System.Exception(errorMessage);
                }
            }
            else
                groupObject = con.GetObject<LegacyGroupObject>(_targetIdentity, "group");

            // Covers an identity lookup that found no object of class group.
            if (groupObject == null)
                CommonExceptionHelpers.ThrowOnInvalidIdentity(_targetIdentity.Value);

            IEnvironment env = GetEnvironment();
            
            List<Object> memberDNs = new List<object>();

            foreach (LegacyDirectoryObject memberObj in GetObjects())
            {
                // Each member is confirmed on its own; a confirmed member is written to output
                // before the membership check, so members not in the group are output as well.
                if (ShouldProcess(memberObj.DN))
                {
                    env.HostServices.WriteObject(
                        env.ObjectBuilder.Build(memberObj.DN));

                    if (CheckMembership(groupObject.DN, memberObj.DN))
                        memberDNs.Add(memberObj.DN);
                }
            }

            // All queued DNs go out in one PutEx delete on member; for example, three confirmed
            // members of which two are in the group give one delete carrying two DNs, and none
            // queued means no call.
            if (memberDNs.Count > 0)
                AdsiUtility.UpdateUsingPutEx(groupObject.DirectoryEntry, "member", memberDNs.ToArray(), Interop.ActiveDs.ADS_PROPERTY_OPERATION_ENUM.ADS_PROPERTY_DELETE);

            // The commit runs even when nothing was queued; a failure becomes a warning rather
            // than a terminating error.
            string error = CommitObject(groupObject.DirectoryEntry);
            if (error != null)
                WriteWarning(error);

        }
    }
}
