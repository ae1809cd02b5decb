/*
 * Adds a directory object to one or more groups, or with Replace first removes it from every group
 * it currently belongs to. BeginProcessing resolves the Group identities once and builds one LDAP
 * filter from their distinguished names; the filter is reused for every piped object.
 * ProcessRecord loads each target and, with Replace, strips its current memberships before running
 * the same add step used without Replace. The add step searches only the named groups that do not
 * already list the target as a member. It adds the target to each, writes the group's DN to the
 * pipeline, commits, and passes on any commit warning.
 */
using System;
using System.Collections.Generic;
using System.Security.Principal;
using System.Management.Automation;
using SybeTix.ArsPowerShellSnapIn;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic;
using SybeTix.ArsPowerShellSnapIn.Data;
using SybeTix.ArsPowerShellSnapIn.Common;

namespace SybeTix.ArsPowerShellSnapIn.Cmdlets
{
    [Cmdlet(VerbsCommon.Add, "MELLEZOMemberOf", SupportsShouldProcess = true)]
    public class AddMemberOfCmdlet : AdsiConnectionBasedCmdlet
    {
        private Data.IdentityParameter _targetIdentity;
        /// <summary>
        /// Raw identities from -Group; they are resolved once in BeginProcessing, not once per
        /// record.
        /// </summary>
        private Data.IdentityParameter[] _groupIdentities;
        /// <summary>
        /// Filled by _ResolveGroupsFilter as a side effect of building the filter.
        /// </summary>
        private List<Data.LegacyGroupObject> _groups;
        /// <summary>
        /// Filter that matches the distinguished name of each named group; BeginProcessing builds
        /// it and the add step needs it for every record.
        /// </summary>
        private string _groupsFilter;
        private bool _replace;

        [Parameter(Position = 0, Mandatory = true, ValueFromPipeline = true)]
        [ValidateNotNullOrEmpty]
        public Data.IdentityParameter Identity
        {
            get
            {
                return _targetIdentity;
            }
            set
            {
                _targetIdentity = value;
            }
        }

        [Parameter(Position = 1, Mandatory = true)]
        [Alias("grp")]
        [ValidateNotNullOrEmpty]
        public Data.IdentityParameter[] Group
        {
            get
            {
                return _groupIdentities;
            }
            set
            {
                _groupIdentities = value;
            }
        }

        [Parameter]
        public SwitchParameter Replace
        {
            get
            {
                return _replace;
            }
            set
            {
                _replace = value;
            }
        }

        /// <summary>
        /// Looks up each identity as a group, in order. An identity that does not resolve goes to
        /// ThrowOnInvalidIdentity before any membership changes are made.
        /// </summary>
        private List<Data.LegacyGroupObject> _ResolveGroups(
            Data.ArsConnection connection)
        {
            List<Data.LegacyGroupObject> result =
                new List<Data.LegacyGroupObject>();
            Data.LegacyGroupObject group;
            foreach (Data.IdentityParameter id in _groupIdentities)
            {
                group = connection.GetObject<Data.LegacyGroupObject>(id, "group");
                if (group == null)
                {
                    CommonExceptionHelpers.ThrowOnInvalidIdentity(id.Value);
                }
                result.Add(group);
            }
            return result;
        }
        /// <summary>
        /// Builds one distinguishedName equality term per group. A single term is used as it is;
        /// two groups give an OR of two terms, so the add search matches any of the named groups.
        /// </summary>
        private string _ResolveGroupsFilter(
            Data.ArsConnection connection)
        {
            _groups = _ResolveGroups(connection);
            List<LdapFilter> filterList =
                new List<LdapFilter>();
            foreach (Data.LegacyGroupObject group in _groups)
            {
                LdapFilter filter = LdapFilter.AttributeEqual("distinguishedName", group.DN);
                filterList.Add(filter);
            }
            string result = null;
            if (filterList.Count == 1)
            {
                result = filterList[0].Evaluate();
            }
            else
            {
                result = LdapFilter.Or(filterList).Evaluate();
            }
            return result;
        }
        /// <summary>
        /// PowerShell runs this before the first ProcessRecord, so _groupsFilter is ready for every
        /// piped target.
        /// </summary>
        protected override void BeginProcessing()
        {
            Data.ArsConnection connection = GetConnection();
            _groupsFilter = _ResolveGroupsFilter(connection);

        }

        /// <summary>
        /// Finds every group whose membership includes the target, then removes the target and
        /// commits each group separately, subject to ShouldProcess. After that it runs the normal
        /// add. Because the removals are committed first, the add step's "not already a member"
        /// filter matches again any requested group the target was just removed from.
        /// </summary>
        private void _ProcessAddWithReplace(Data.LegacyDirectoryObject targetObject)
        {
            Data.ArsConnection connection = targetObject.Connection;

            Data.ArsGetPreferences groupPreferences =
                Data.ArsGetPreferences.Default;
            // The search is rooted at the target itself, so the attribute scope query follows that
            // object's memberOf values.
            groupPreferences.Search.SearchRoot =
                IdentityParameter.FromObject(targetObject);
            groupPreferences.Search.AttributeScopeQuery = "memberOf";
            Data.ArsSearchResults groups =
                connection.SearchForObjects(null, groupPreferences);
            foreach (Data.LegacyDirectoryObject group in groups)
            {
                Data.LegacyGroupObject grp =
                    group as Data.LegacyGroupObject;
                // Results that are not group objects are skipped. Each removal is confirmed on its
                // own, so -WhatIf or a declined prompt leaves that membership in place.
                if (grp != null && ShouldProcess(grp.DN, String.Format("Remove {0} from membership", targetObject.DN)))
                {
                    grp.RemoveMember(targetObject);
                    string warning = CommitObject(grp.DirectoryEntry);
                    if (warning != null)
                    {
                        WriteWarning(warning);
                    }
                }
            }
            _ProcessAddNoReplace(targetObject);
        }
        private void _ProcessAddNoReplace(Data.LegacyDirectoryObject targetObject)
        {
            Data.ArsConnection connection = targetObject.Connection;

            //
            // add targetObject to the groups, but leave other memberships intact
            //
            Data.ArsGetPreferences groupPreferences =
                Data.ArsGetPreferences.Default;
            // Limiting results to groups, on top of the explicit filter and the NOT member term,
            // means a group that already contains the target is never returned, so no duplicate
            // add is attempted.
            groupPreferences.ObjectType = "group";
            groupPreferences.Search.ExplicitLdapFilter = _groupsFilter;
            groupPreferences.Search.AddFilter(LdapFilter.Not(
                LdapFilter.AttributeEqual("member", targetObject.DN)));
            Data.ArsSearchResults groups =
                connection.SearchForObjects(null, groupPreferences);
            IEnvironment environment = GetEnvironment();
            foreach (Data.LegacyDirectoryObject group in groups)
            {
                Data.LegacyGroupObject grp =
                    group as Data.LegacyGroupObject;
                if (grp != null && ShouldProcess(grp.DN))
                {
                    grp.AddMember(targetObject);
                    // The group's DN is written out before CommitObject runs, so the output stays
                    // in the pipeline even when the commit returns a warning.
                    environment.HostServices.WriteObject(
                        environment.ObjectBuilder.Build(grp.DN));
                    string warning = CommitObject(grp.DirectoryEntry);
                    if (warning != null)
                    {
                        WriteWarning(warning);
                    }
                }
            }
        }

        protected override void ProcessRecord()
        {
            Data.ArsConnection connection = GetConnection();

            // Retrieve target object
            Data.LegacyDirectoryObject targetObject = null;
            // A piped object that is already a loaded directory object is used directly; any other
            // identity is resolved through the connection.
            if (_targetIdentity.Format == NameFormat.ArsDirectoryObject)
            {
                targetObject = _targetIdentity.LegacyObject;
            }
            else
            {
                targetObject = connection.GetObject(_targetIdentity);
            }
            if (targetObject == null)
            {
                CommonExceptionHelpers.ThrowOnInvalidIdentity(_targetIdentity.Value);
            }
            if (_replace)
            {
                _ProcessAddWithReplace(targetObject);
            }
            else
            {
                _ProcessAddNoReplace(targetObject);
            }

        }
    }
}
