/*
 * Base for cmdlets that gather attribute values in an in-memory property cache and later write
 * them to a DirectoryEntry. Named parameters such as Description store explicit entries.
 * ObjectAttributes merges a custom object's note properties or a hashtable as non-explicit
 * entries, and on import converts them back from string form through the schema syntax.
 * ShouldProcessAttribute is the one filter used both when input is merged and when
 * UpdateAttributes writes each cache entry through AdsiUtility.UpdateAttribute. That filter checks
 * per-call exclusions, then ExcludedProperties, then the default exclusions minus retained names,
 * and finally the IncludedProperties whitelist.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Management.Automation;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Schema;
using SybeTix.ArsPowerShellSnapIn.Common;
using SybeTix.ArsPowerShellSnapIn.Data;
using SybeTix.ArsPowerShellSnapIn.DirectoryAccess;

namespace SybeTix.ArsPowerShellSnapIn.Cmdlets
{
    public abstract class AdsiPropertyCacheBasedCmdlet : AdsiConnectionBasedCmdlet
    {
        /// <summary>
        /// Holds every value set through parameters or ObjectAttributes, each flagged as explicit
        /// or not; UpdateAttributes later reads it back.
        /// </summary>
        private readonly ArsPropertyCollection _propertyCache = new ArsPropertyCollection();
        protected string[] excludedProperties;
        protected string[] includedProperties;
        protected bool returnPropertyNamesOnly;
        protected bool includeAllProperties;
        protected bool IsDisabled;
        protected bool IsEnabled;
        protected bool IsLocked;
        protected bool forExport;
        protected bool fromImport;
        protected bool useDefaultExcludedProperties;
        protected bool useDefaultExcludedPropertiesWasSet;
        protected string[] propertiesThatShouldNotBeExcluded;
        protected bool convertValuesToFriendlyRepresentation = true;
        protected string[] propertiesToLoad;
        protected bool useDefaultIncludedProperties = true;

        protected Dictionary<string, object> propertyValues =
            new Dictionary<string, object>(StringComparer.InvariantCultureIgnoreCase);

        protected ArsPropertyCollection PropertyCache
        {
            get { return _propertyCache; }
        }

        [Alias(new string[] { "oa", "attr" })]
        [Parameter(ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        public ObjectAttributesParameter ObjectAttributes
        {
            // Write-only in practice: the getter returns null, and the setter merges at once, so
            // it uses the import and exclusion settings as they stand when this parameter is
            // bound.
            get { return null; }
            set
            {
                if (value != null)
                    UpdatePropertyValues(value.Value);
            }
        }

        [Parameter]
        [Alias(new string[] { "des" })]
        public string Description
        {
            get { return (string) GetPropertyValue("description"); }
            // Stored as explicit, but it still passes through ShouldProcessAttribute when written,
            // so ExcludedProperties can suppress it.
            set { SetPropertyValue("description", value, true); }
        }

        [Alias(new string[] { "disp" })]
        [Parameter]
        public string DisplayName
        {
            get { return (string) GetPropertyValue("displayName"); }
            set { SetPropertyValue("displayName", value, true); }
        }

        [Parameter]
        [Alias(new string[] { "ep", "exclude" })]
        public string[] ExcludedProperties
        {
            get { return excludedProperties; }
            set { excludedProperties = value; }
        }

        [Parameter]
        [Alias(new string[] { "ip", "include", "properties" })]
        public string[] IncludedProperties
        {
            get { return includedProperties; }
            set { includedProperties = value; }
        }

        [Parameter]
        [Alias(new string[] { "dv", "FromImport", "Import" })]
        public SwitchParameter DeserializeValues
        {
            get { return fromImport; }
            set { fromImport = value; }
        }

        [Parameter(ValueFromPipelineByPropertyName = true)]
        [Alias(new string[] { "udep" })]
        public bool UseDefaultExcludedProperties
        {
            get { return useDefaultExcludedProperties; }
            // The extra flag lets an explicit false win over the defaults that import or a
            // retained-names list would otherwise switch on.
            set
            {
                useDefaultExcludedProperties = value;
                useDefaultExcludedPropertiesWasSet = true;
            }
        }

        protected bool EffectiveUseDefaultExcludedPropertiesFlag
        {
            get
            {
                // If UseDefaultExcludedProperties was set, its value decides; otherwise import, a
                // true flag or a non-empty retained list turns defaults on. Example: import
                // without the flag gives true, while explicit false with import gives false. It is
                // always false when no default exclusions are configured.
                return (useDefaultExcludedPropertiesWasSet
                            ? useDefaultExcludedProperties
                            : fromImport || useDefaultExcludedProperties ||
                              propertiesThatShouldNotBeExcluded != null &&
                              propertiesThatShouldNotBeExcluded.Length != 0) && SnapinSettings.DefaultExcludedPropertiesAreSet;
            }
        }

        [Parameter(ValueFromPipelineByPropertyName = true)]
        [Alias(new string[] { "udepe", "PropertiesThatShouldNotBeExcludedByDefault", "RetainedProperties" })]
        public string[] UseDefaultExcludedPropertiesExcept
        {
            get { return propertiesThatShouldNotBeExcluded; }
            set { propertiesThatShouldNotBeExcluded = value; }
        }

        protected virtual void SetPropertyValue(string propertyName, object value, bool wasSetExplicitly)
        {
            if (!wasSetExplicitly)
            {
                _propertyCache.Set(propertyName, value);
            }
            else
            {
                _propertyCache.SetExplicit(propertyName, value);
            }
        }

        protected virtual object GetPropertyValue(string propertyName)
        {
            bool wasSetExplicitly;
            return GetPropertyValue(propertyName, out wasSetExplicitly);
        }

        /// <summary>
        /// Returns the cached value and reports whether it came from a named parameter or from
        /// merged input.
        /// </summary>
        protected virtual object GetPropertyValue(string propertyName, out bool wasSetExplicitly)
        {
            ArsDirectoryAttribute attr = _propertyCache.Get(propertyName);
            wasSetExplicitly = attr.Explicit;
            return attr.Value;
        }

        /// <summary>
        /// Accepts a PSObject wrapping a PSCustomObject, or a Hashtable given directly or wrapped
        /// in a PSObject. Any other input is ignored without error, and every merged value is
        /// stored as non-explicit.
        /// </summary>
        protected virtual void UpdatePropertyValues(object input)
        {
            ArsConnection connection = GetConnection();
            PSObject ObjAttributes = input as PSObject;
            string[] excluded = null;
            // On import these three names are always dropped, on top of the other exclusion rules.
            if (fromImport)
            {
                excluded = new string[] { "name", "userAccountControl", "adspath" };
            }

            if (ObjAttributes != null &&
                ObjAttributes.BaseObject is PSCustomObject)
            {
                foreach (PSPropertyInfo p in ObjAttributes.Properties)
                {
                    // Only note properties are taken, and each must pass the same filter used when
                    // writing.
                    if (PSMemberTypes.NoteProperty == p.MemberType &&
                        ShouldProcessAttribute(p.Name, excluded))
                    {
                        object val = p.Value;
                        // Imported values come back from their string form, converted through the
                        // attribute's schema syntax. Attributes unknown to the schema, or with no
                        // syntax, keep the raw value, and a null value stays null.
                        if (fromImport && val != null)
                        {
                            // Unknown attributes or ones with no syntax keep the raw value; the
                            // cast requires the connection's directory to implement ISchemaCache.
                            IAttributeSchema attr =
                                ((ISchemaCache) connection.Directory).GetAttributeSchema(p.Name);
                            if (attr != null)
                            {
                                if (attr.Syntax != null)
                                {
                                    ISyntax syntax = ArsAttributeSyntax.Create(attr.Syntax);
                                    val = syntax.Deserialize(val.ToString());
                                }
                            }
                        }
                        SetPropertyValue(p.Name, val, false);
                    }
                }
                // Returning here keeps a custom object from also being treated as a hashtable.
                return;
            }
            Hashtable h = input as Hashtable;
            if (h == null && ObjAttributes != null)
            {
                h = ObjAttributes.ImmediateBaseObject as Hashtable;
            }
            if (h == null)
            {
                return;
            }
            foreach (DictionaryEntry e in h)
            {
                string name = e.Key as string;
                // Keys that are not strings, or are empty, are skipped rather than failing the
                // merge.
                if (string.IsNullOrEmpty(name) || !ShouldProcessAttribute(name, excluded))
                {
                    continue;
                }
                object val = e.Value;
                // Same schema-based conversion as for note properties, applied to hashtable values
                // on import.
                if (fromImport && val != null)
                {
                    IAttributeSchema attr =
                        ((ISchemaCache) connection.Directory).GetAttributeSchema((string) e.Key);
                    if (attr != null)
                    {
                        if (attr.Syntax != null)
                        {
                            ISyntax syntax = ArsAttributeSyntax.Create(attr.Syntax);
                            val = syntax.Deserialize(val.ToString());
                        }
                    }
                }
                SetPropertyValue((string) e.Key, val, false);
            }
        }

        protected virtual void UpdateAttributes(System.DirectoryServices.DirectoryEntry dirEntry, bool creation)
        {
            UpdateAttributes(dirEntry, null, creation);
        }

        /// <summary>
        /// All name comparisons are case-insensitive. Example: with ExcludedProperties =
        /// {description} and IncludedProperties = {description, mail}, description is rejected by
        /// the exclusion and mail is accepted by the whitelist. Any other name is rejected because
        /// the whitelist is not empty.
        /// </summary>
        protected virtual bool ShouldProcessAttribute(string attributeName, string[] excludedAttributes)
        {
            if (excludedAttributes != null && excludedAttributes.Length != 0)
            {
                foreach (string excluded in excludedAttributes)
                {
                    if (string.Equals(excluded, attributeName, StringComparison.InvariantCultureIgnoreCase))
                        return false;
                }
            }

            if (excludedProperties != null && excludedProperties.Length != 0)
            {
                foreach (string excluded in excludedProperties)
                {
                    if (string.Equals(excluded, attributeName, StringComparison.InvariantCultureIgnoreCase))
                        return false;
                }
            }

            // Retained names only bypass the default exclusions; they do not override per-call
            // exclusions or ExcludedProperties checked above.
            if (EffectiveUseDefaultExcludedPropertiesFlag)
            {
                bool apply = true;
                if (propertiesThatShouldNotBeExcluded != null && propertiesThatShouldNotBeExcluded.Length != 0)
                {
                    foreach (string name in propertiesThatShouldNotBeExcluded)
                    {
                        if (string.Equals(name, attributeName, StringComparison.InvariantCultureIgnoreCase))
                        {
                            apply = false;
                            break;
                        }
                    }
                }

                if (apply)
                {
                    foreach (string excluded in SnapinSettings.DefaultExcludedProperties)
                    {
                        if (string.Equals(excluded, attributeName, StringComparison.InvariantCultureIgnoreCase))
                            return false;
                    }
                }
            }

            // The whitelist is checked last, so it can only narrow what the exclusions have let
            // through, and an empty list accepts everything left.
            if (includedProperties != null && includedProperties.Length != 0)
            {
                foreach (string included in includedProperties)
                {
                    if (string.Equals(included, attributeName, StringComparison.InvariantCultureIgnoreCase))
                        return true;
                }
                return false;
            }
            return true;
        }

        /// <summary>
        /// Writes each accepted cache entry, explicit or not, to dirEntry, and passes the creation
        /// flag through to AdsiUtility.UpdateAttribute; a null entry is rejected up front.
        /// </summary>
        protected virtual void UpdateAttributes(System.DirectoryServices.DirectoryEntry dirEntry,
                                                string[] excludedAttributes,
                                                bool creation)
        {
            if (dirEntry == null)
            {
                throw new ArgumentNullException("dirEntry");
            }

            foreach (ArsDirectoryAttribute attr in _propertyCache)
            {
                if (ShouldProcessAttribute(attr.Name, excludedAttributes))
                {
                    AdsiUtility.UpdateAttribute(dirEntry, attr.Name, attr.Value, creation);
                }
            }

            // Keeps dirEntry reachable until every attribute update above has been made.
            GC.KeepAlive(dirEntry);
        }
    }
}
