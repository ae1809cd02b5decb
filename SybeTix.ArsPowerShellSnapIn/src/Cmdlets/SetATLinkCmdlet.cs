/*
 * Changes an existing Access Template link: its description, AppliedTo flags, synchronization and
 * disabled state, any raw attributes, and optionally the access template and trustee it refers to.
 * The scalar parameters and ObjectAttributes all write into one property cache as they are bound.
 * ProcessRecord applies that cache to the link in one step. For each record it finds the link,
 * refuses predefined links with a warning, resolves the optional trustee and template, and asks
 * ShouldProcess. It then applies the cache and references, commits, and writes the link's DN out
 * only when the commit returns no warning.
 */
using System;
using System.DirectoryServices;
using System.DirectoryServices.ActiveDirectory;
using Microsoft.Win32;
using System.Security;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Management.Automation;
using System.Management.Automation.Runspaces;
using System.Management.Automation.Host;
using System.Management.Automation.Provider;
using SybeTix.ArsPowerShellSnapIn;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic;

namespace SybeTix.ArsPowerShellSnapIn.Cmdlets
{
    [Cmdlet(VerbsCommon.Set, "QARSAccessTemplateLink", SupportsShouldProcess = true)]
    public class SetATLinkCmdlet : AdsiConnectionBasedCmdlet
    {
        private Data.IdentityParameter _targetIdentity;
        private Data.IdentityParameter _trusteeIdentity;
        private Data.IdentityParameter _accessTemplateIdentity;
        /// <summary>
        /// Collects attribute values from the parameter setters. It is shared across the pipeline,
        /// so values bound once apply to every piped link.
        /// </summary>
        private Common.ArsPropertyCollection _propertyCache =
            new Common.ArsPropertyCollection();

        [Parameter(Mandatory = true, Position = 0, ValueFromPipeline = true)]
        [ValidateNotNullOrEmpty]
        public Data.IdentityParameter Identity
        {
            set
            {
                _targetIdentity = value;
            }
            get
            {
                return _targetIdentity;
            }
        }
        /// <summary>
        /// Passes the whole bound value to BatchSet for bulk attribute setting. The getter always
        /// returns null, so this parameter cannot be read back.
        /// </summary>
        [Alias("oa","attr")]
        [Parameter]
        public object ObjectAttributes
        {
            set
            {
                _propertyCache.BatchSet(value);
            }
            get
            {
                return null;
            }
        }
        [Parameter]
        [ValidateNotNullOrEmpty]
        public Data.IdentityParameter AccessTemplate
        {
            set
            {
                _accessTemplateIdentity = value;
            }
            get
            {
                return _accessTemplateIdentity;
            }
        }

        [Parameter]
        [ValidateNotNullOrEmpty]
        public Data.IdentityParameter Trustee
        {
            set
            {
                _trusteeIdentity = value;
            }
            get
            {
                return _trusteeIdentity;
            }
        }
        [Parameter]
        public string Description
        {
            set
            {
                _SetAttributeValue("description", value);
            }
            get
            {
                return (string)_GetAttributeValue("description");
            }
        }

        /// <summary>
        /// Stored as the enum's integer value in edsaLinkFlags; the getter casts back through int,
        /// so it expects an int in the cache.
        /// </summary>
        [Parameter]
        public Data.ATLinkFlags AppliedTo
        {
            set
            {
                _SetAttributeValue("edsaLinkFlags", (int)value);
            }
            get
            {
                return (Data.ATLinkFlags)(int)(_GetAttributeValue("edsaLinkFlags"));
            }
        }

        [Parameter]
        public bool SynchronizedToAD
        {
            set
            {
                _SetAttributeValue("edsaIsSynchronizedWithAD", value);
            }
            get
            {
                return (bool)_GetAttributeValue("edsaIsSynchronizedWithAD");
            }
        }

        /// <summary>
        /// The switch value is not read: binding -Disabled stores true and binding -Enabled stores
        /// false in edsaLinkDisabled, whatever value comes with the switch.
        /// </summary>
        [Parameter]
        public SwitchParameter Disabled
        {
            set
            {
                _SetAttributeValue("edsaLinkDisabled", true);
            }
        }
        [Parameter]
        public SwitchParameter Enabled
        {
            set
            {
                _SetAttributeValue("edsaLinkDisabled", false);
            }
        }

        /// <summary>
        /// Every typed parameter goes through SetExplicit on the shared cache, so it reaches the
        /// link together with the ObjectAttributes values in UpdateAttributes.
        /// </summary>
        private void _SetAttributeValue(string attributeName, object value)
        {
            _propertyCache.SetExplicit(attributeName, value);
        }

        private object _GetAttributeValue(string attributeName)
        {
            return _propertyCache.Get(attributeName);
        }

        /// <summary>
        /// Searches the whole subtree under the connection's AT links container for edsACE objects,
        /// matching a plain identity against the name attribute. When nothing matches it returns
        /// null, which ProcessRecord reports.
        /// </summary>
        private Data.ArsATLinkObject _ResolveTargetObject(
            Data.ArsServerConnection connection)
        {
            Data.ArsGetPreferences preferences =
                Data.ArsGetPreferences.Default;
            preferences.ObjectType = "edsACE";
            preferences.DefaultSearchAttribute = "name";
            preferences.Search.SearchRoot = Data.IdentityParameter.FromObject(
                connection.ATLinksContainer);
            preferences.Search.SearchScope = SearchScope.Subtree;

            Data.ArsATLinkObject result = connection.GetObject<Data.ArsATLinkObject>(
                _targetIdentity, preferences);
            return result;
        }
        /// <summary>
        /// Returns null when -Trustee was not given, which leaves the trustee unchanged; an
        /// identity that resolves to nothing goes to ThrowOnInvalidIdentity.
        /// </summary>
        private Data.ArsSecurityPrincipalObject _ResolveTrustee(
            Data.ArsConnection connection)
        {
            if (_trusteeIdentity == null)
            {
                return null;
            }
            Data.ArsSecurityPrincipalObject result =
                connection.GetObject<Data.ArsSecurityPrincipalObject>(_trusteeIdentity);
            if (result == null)
            {
                CommonExceptionHelpers.ThrowOnInvalidIdentity(
                    _trusteeIdentity.Value);
            }
            return result;

        }
        /// <summary>
        /// Same search pattern as the link lookup, but for edsAccessTemplate objects under the
        /// access templates container; null means -AccessTemplate was not supplied.
        /// </summary>
        private Data.ArsAccessTemplateObject _ResolveAccessTemplate(
            Data.ArsServerConnection connection)
        {
            if (_accessTemplateIdentity == null)
            {
                return null;
            }
            Data.ArsGetPreferences preferences =
                Data.ArsGetPreferences.Default;
            preferences.ObjectType = "edsAccessTemplate";
            preferences.DefaultSearchAttribute = "name";
            preferences.Search.SearchRoot = Data.IdentityParameter.FromObject(
                connection.AccessTemplatesContainer);
            preferences.Search.SearchScope = SearchScope.Subtree;
            Data.ArsAccessTemplateObject result = connection.GetObject<Data.ArsAccessTemplateObject>(
                _accessTemplateIdentity, preferences);

            if (result == null)
            {
                CommonExceptionHelpers.ThrowOnInvalidIdentity(_accessTemplateIdentity.Value);
            }
            return result;
        }

        protected override void ProcessRecord()
        {
            // Only a server connection exposes the AT links and access templates containers that
            // the lookups search, so any other connection type is rejected before any lookup.
            Data.ArsServerConnection connection = GetConnection()
                as Data.ArsServerConnection;
            if (connection == null)
            {
                throw new Exception("This cmdlet requires a connection to the " +
                    "ActiveRoles Server Administration Service, so the Proxy " +
                    "parameter must be used to establish the connection.");
            }

            // Find target ATLink
            Data.ArsATLinkObject target = null;
            // A piped, already loaded object is cast straight to a link; if it is some other kind
            // of object, the cast gives null and the invalid-identity path below handles it.
            if (_targetIdentity.Format != NameFormat.ArsDirectoryObject)
            {
                target = _ResolveTargetObject(connection);
            }
            else
            {
                target = _targetIdentity.LegacyObject as Data.ArsATLinkObject;
            }
            if (target == null)
            {
                CommonExceptionHelpers.ThrowOnInvalidIdentity(_targetIdentity.Value);
            }
            // Predefined links are left alone: a warning is written and the record ends before
            // anything is applied or committed.
            if (target.Predefined == true)
            {
                WriteWarning(String.Format(
                    "LegacyObject '{0}' is predefined and can't be changed.", target.Name));
                return;
            }

            // Trustee and template are resolved before ShouldProcess, so a bad identity fails even
            // under -WhatIf.
            Data.ArsSecurityPrincipalObject trusteeObject = _ResolveTrustee(connection);

            Data.ArsAccessTemplateObject accessTemplateObject = _ResolveAccessTemplate(connection);

            if (!ShouldProcess(target.DN))
            {
                return;
            }

            // Cached attributes are applied first, then the template and trustee references, all
            // ahead of a single commit.
            target.UpdateAttributes(_propertyCache, true);
            if (accessTemplateObject != null)
            {
                target.AccessTemplate = accessTemplateObject;
            }
            if (trusteeObject != null)
            {
                target.Trustee = trusteeObject;
            }

            string warning = CommitObject(
                target.DirectoryEntry);
            // A commit warning ends the record without writing the link to the pipeline.
            if (warning != null)
            {
                WriteWarning(warning);
                return;
            }
            IEnvironment environment = GetEnvironment();
            environment.HostServices.WriteObject(
                environment.ObjectBuilder.Build(target.DN));
        }
    }
}
