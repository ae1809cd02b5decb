/*
 * Adds directory objects to the set that one password settings object applies to. BeginProcessing
 * first runs the Windows 2008 AD mode check from the container. ProcessRecord then turns the
 * AppliesTo identities into an LDAP filter on distinguishedName and resolves the target to a
 * password settings object. It searches for matching objects whose msDS-PSOApplied does not
 * already hold the object's DN. Each confirmed match is added and echoed to the pipeline, and the
 * object is committed once at the end.
 */
using System;
using System.Collections.Generic;
using System.Management.Automation;
using Microsoft.Practices.Unity;
using SybeTix.ArsPowerShellSnapIn.Data;
using CommonExceptionHelpers = SybeTix.ArsPowerShellSnapIn.Data.CommonExceptionHelpers;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic;
using SybeTix.ArsPowerShellSnapIn.DirectoryAccess;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.IoC;
using HostServices = SybeTix.ArsPowerShellSnapIn.BusinessLogic.IoC.HostServices;

namespace SybeTix.ArsPowerShellSnapIn.Cmdlets
{
    [Cmdlet(VerbsCommon.Add, "MELLEZOPasswordSettingsObjectAppliesTo", SupportsShouldProcess = true)]
    public class AddPsoAppliesToCmdlet2 : AdsiConnectionBasedCmdlet
    {
        private IdentityParameter _targetIdentity;
        private IdentityParameter[] _applyToIdentities;
        private string _objectsToAddFilter;

        [ValidateNotNullOrEmpty]
        [Parameter(Position = 0, Mandatory = true, ValueFromPipeline = true)]
        public IdentityParameter Identity
        {
            get { return _targetIdentity; }
            set { _targetIdentity = value; }
        }
        [ValidateNotNullOrEmpty]
        [Alias(new string[] { "m" })]
        [Parameter(Position = 1, Mandatory = true, ValueFromPipeline = true)]
        public IdentityParameter[] AppliesTo
        {
            get { return _applyToIdentities; }
            set { _applyToIdentities = value; }
        }

        /// <summary>
        /// Looks up each AppliesTo identity and calls ThrowOnInvalidIdentity for any that resolve
        /// to null, so no filter is built from a partial list; the combined filter is stored in
        /// _objectsToAddFilter for ProcessRecord.
        /// </summary>
        private void _ResolveObjectsToAddFilter(ArsConnection connection)
        {
            List<LegacyDirectoryObject> peeps = new List<LegacyDirectoryObject>();

            LegacyDirectoryObject legacy;
            foreach (var input in _applyToIdentities)
            {
                legacy = connection.GetObject(input);
                if (legacy == null)
                    CommonExceptionHelpers.ThrowOnInvalidIdentity(input.Value);
                peeps.Add(legacy);
            }

            LdapFilter filter = null;
            {
                List<LdapFilter> filters = new List<LdapFilter>();
                foreach (LegacyDirectoryObject input in peeps)
                {
                    filter = LdapFilter.AttributeEqual("distinguishedName", input.DN);
                    filters.Add(filter);
                }
                // ValidateNotNullOrEmpty rejects an empty AppliesTo, so there is at least one
                // filter; one DN yields a single equality filter, while DNs A and B yield an OR of
                // two equality filters.
                _objectsToAddFilter = filters.Count == 1 ? filters[0].Evaluate() : LdapFilter.Or(filters).Evaluate();
            }
        }

        /// <summary>
        /// Runs once before any record, so the mode requirement is checked before any lookup or
        /// change.
        /// </summary>
        protected override void BeginProcessing()
        {
            GetContainer().Resolve<IRequirementsValidator>().Windows2008AdMode();
        }

        protected override void ProcessRecord()
        {
            ArsConnection connection = GetConnection();

            // Rebuilt for every record because AppliesTo can be bound from the pipeline and may
            // differ per record.
            _ResolveObjectsToAddFilter(connection);
     
            LegacyPasswordSettingObject pso = null;
            // A piped directory object is used as it is but must already be a password settings
            // object; any other identity is looked up with the class restricted to
            // msDS-PasswordSettings.
            if (_targetIdentity.Format == NameFormat.ArsDirectoryObject)
            {
                pso = _targetIdentity.LegacyObject as LegacyPasswordSettingObject;
                if (pso == null)
                {
                    var m = String.Format(
                        "The input object is of an unsupported class: <{0}>. This cmdlet supports only <{1}> objects.",
                        _targetIdentity.LegacyObject.ClassName, "msDS-PasswordSettings");
                    throw new Exception(m);
                }
            }
            else
            {
                pso = connection.GetObject<LegacyPasswordSettingObject>(_targetIdentity, "msDS-PasswordSettings");
            }

            if (pso == null)
                CommonExceptionHelpers.ThrowOnInvalidIdentity(_targetIdentity.Value);
     
            ArsGetPreferences preferences = ArsGetPreferences.Default;
            preferences.Search.ExplicitLdapFilter = _objectsToAddFilter;
            // Objects whose msDS-PSOApplied already equals this DN are left out, so they are
            // neither added again nor written to the output.
            preferences.Search.AddFilter(LdapFilter.Not(LdapFilter.AttributeEqual("msDS-PSOApplied", pso.DN)));
            ArsSearchResults results = connection.SearchForObjects(null, preferences);

            var environment = GetEnvironment();

            foreach (LegacyDirectoryObject peep in results)
            {
                // Under -WhatIf or a declined confirmation the object is neither added nor written
                // out.
                if (!ShouldProcess(peep.DN))
                {
                    continue;
                }

                pso.AddApplyTo(peep);

                var user = environment.ObjectBuilder.Build(peep.DN);
                environment.HostServices.WriteObject(user);
            }

            // One commit after the loop saves every addition together, and it runs even when
            // nothing matched; a non-null result string is reported as a warning, not an error.
            string result = CommitObject(pso.DirectoryEntry);
            if (result != null)
            {
                WriteWarning(result);
            }
        }
    }
}
