using Microsoft.Practices.Unity;
namespace SybeTix.ArsPowerShellSnapIn.Commands
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.DirectoryServices;
    using System.Management.Automation;

    using BusinessLogic;
    using BusinessLogic.Directory;
    using BusinessLogic.Directory.Classes;
    using BusinessLogic.Schema;

    using Common;

    using Data;

    using DirectoryAccess;

    using global::Interop.ActiveDs;

    using Utility;

    /// <summary>
    /// Represents the base class for ADSI management cmdlets that use an object attribute cache.
    /// </summary>
    /// <remarks>
    /// <para>
    /// Cmdlets with object attribute caches maintain the in-session cache of directory object attributes,
    /// can update the cache and apply the cached attribute values to directory objects.
    /// </para>
    /// </remarks>
    public abstract class AdsiPropertyCacheBasedCmdlet : AdsiConnectionBasedCmdlet
    {
        private readonly ArsPropertyCollection _propertyCache = new ArsPropertyCollection();

        #region Parameters

        /// <summary>
        /// Gets/sets the parameter variable to hold the attributes to be excluded from ADSI searches.
        /// </summary>
        protected string[] excludedProperties;
        /// <summary>
        /// Gets/sets the parameter variable to hold the attributes to be included by ADSI searches.
        /// </summary>
        protected string[] includedProperties;
        /// <summary>
        /// Gets/sets the parameter variable to instruct the class to deserialize values.
        /// </summary>
        /// <remarks>
        /// <para>
        /// This flag is used internally when a cmdlet is imported from a file and a property is required to be
        /// deserialized before it is added to the in-session cache of directory object attributes.
        /// </para>
        /// </remarks>
        protected bool fromImport;
        /// <summary>
        /// Gets/sets the parameter variable that controls whether or not the default excluded properties flag is used.
        /// </summary>
        protected bool useDefaultExcludedProperties;
        /// <summary>
        /// Gets/sets the parameter variable that holds that the UseDefaultExcludedProperties parameter was set.
        /// </summary>
        protected bool useDefaultExcludedPropertiesWasSet;
        /// <summary>
        /// Gets/sets the parameter variable to hold the list of attributes that should not be excluded by default.
        /// </summary>
        protected string[] propertiesThatShouldNotBeExcluded;

        #endregion /* Parameters */

        #region Helpers

        /// <summary>
        /// Gets the property cache for the cmdlet instance.
        /// </summary>
        /// <remarks>
        /// <para>
        /// The property cache holds the in-session cache of directory object attributes for the cmdlet instance.
        /// </para>
        /// </remarks>
        protected ArsPropertyCollection PropertyCache
        {
            get { return _propertyCache; }
        }

        /// <summary>
        /// Gets/sets the parameter to hold a hashtable of properties and their values. This parameter allows users pass object property
        /// pairs to cmdlets that deal with ADSI entries.
        /// </summary>
        [Alias("oa", "attr")]
        [Parameter(ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        public ObjectAttributesParameter ObjectAttributes
        {
            // The getter always returns null; the parameter only feeds values into the cache
            // through its setter.
            get { return null; }
            set
            {
                // A null value is ignored, so binding nothing leaves the cache unchanged.
                if (null != value)
                    UpdatePropertyValues(value.Value);
            }
        }
        /// <summary>
        /// Gets/sets the parameter property for the description property of the target object.
        /// </summary>
        [Alias("des")]
        [Parameter]
        public string Description
        {
            get { return (string)GetPropertyValue("description"); }
            set { SetPropertyValue("description", value, true); }
        }
        /// <summary>
        /// Gets/sets the parameter property for the displayName property of the target object.
        /// </summary>
        [Alias("disp")]
        [Parameter]
        public string DisplayName
        {
            get { return (string)GetPropertyValue("displayName"); }
            set { SetPropertyValue("displayName", value, true); }
        }

        [Alias("ep", "exclude")]
        [Parameter]
        public string[] ExcludedProperties
        {
            get { return excludedProperties; }
            set { excludedProperties = value; }
        }

        [Parameter]
        [Alias("ip", "include", "properties")]
        public string[] IncludedProperties
        {
            get { return includedProperties; }
            set { includedProperties = value; }
        }

        [Parameter]
        [Alias("dv", "FromImport", "Import")]
        public SwitchParameter DeserializeValues
        {
            get { return fromImport; }
            set { fromImport = value; }
        }

        [Parameter(ValueFromPipelineByPropertyName = true)]
        [Alias("udep")]
        public bool UseDefaultExcludedProperties
        {
            get { return useDefaultExcludedProperties; }
            set
            {
                useDefaultExcludedProperties = value;
                useDefaultExcludedPropertiesWasSet = true;
            }
        }

        /// <summary>
        /// An explicit UseDefaultExcludedProperties wins outright; otherwise default exclusions
        /// apply when importing, when the flag is on, or when any retained properties are named.
        /// Either way they apply only if the snap-in settings define a default list.
        /// </summary>
        protected bool EffectiveUseDefaultExcludedPropertiesFlag
        {
            get
            {
                bool defaultUse =
                    useDefaultExcludedPropertiesWasSet ? useDefaultExcludedProperties :
                    fromImport || useDefaultExcludedProperties ||
                    (null != propertiesThatShouldNotBeExcluded && 0 < propertiesThatShouldNotBeExcluded.Length);

                return defaultUse && SnapinSettings.DefaultExcludedPropertiesAreSet;
            }
        }

        /// <summary>
        /// Gets/sets the parameter variable to hold the list of attributes that should not be excluded by default.
        /// </summary>
        [Alias("udepe", "PropertiesThatShouldNotBeExcludedByDefault", "RetainedProperties")]
        [Parameter]
        public string[] UseDefaultExcludedPropertiesExcept
        {
            get { return propertiesThatShouldNotBeExcluded; }
            set { propertiesThatShouldNotBeExcluded = value; }
        }

        /// <summary>
        /// Explicit values (from named parameters) are stored apart from those gathered in bulk, so
        /// the cache can tell user-set attributes from imported ones.
        /// </summary>
        protected virtual void SetPropertyValue(string propertyName, object value, bool wasSetExplicitly)
        {
            if (!wasSetExplicitly)
                _propertyCache.Set(propertyName, value);
            else
                _propertyCache.SetExplicit(propertyName, value);
        }

        protected virtual object GetPropertyValue(string propertyName)
        {
            bool wasSetExplicitly;
            return GetPropertyValue(propertyName, out wasSetExplicitly);
        }

        /// <summary>
        /// The attribute returned by the cache is dereferenced directly, so the cache must hand
        /// back an entry even for a name that was never set.
        /// </summary>
        protected virtual object GetPropertyValue(string propertyName, out bool wasSetExplicitly)
        {
            ArsDirectoryAttribute attr = _propertyCache.Get(propertyName);
            wasSetExplicitly = attr.Explicit;
            return attr.Value;
        }

        // this generic version can update a user, a group or any principal, but only property values
        // that are in pairs.
        protected virtual void UpdatePropertyValues(object input)
        {
            ArsConnection dc = GetConnection();
            PSObject psInput = input as PSObject;

            // On import, name, userAccountControl and adspath are always skipped, on top of any
            // user or default exclusions.
            string[] skippedOnImport = null;
            if (this.fromImport)
                skippedOnImport = new[] { "name", "userAccountControl", "adspath" };

            if (null != psInput && psInput.BaseObject is PSCustomObject)
            {
                // This is important. We assume Input is a piped PSCustomObject
                // this is the preferred method.
                foreach (PSPropertyInfo property in psInput.Properties)
                {
                    if (PSMemberTypes.NoteProperty != property.MemberType)
                        continue; // we want only properties

                    if (!this.ShouldProcessAttribute(property.Name, skippedOnImport))
                        continue;

                    object value = property.Value;
                    // Imported values arrive as text, so each one is parsed back through the
                    // attribute's schema syntax. Attributes with no schema or syntax keep the raw
                    // value, and a null value stays null, so it clears the attribute.
                    if (this.fromImport && null != value)
                    {
                        IAttributeSchema schema = ((ISchemaCache)dc.Directory).GetAttributeSchema(property.Name);
                        if (null != schema && null != schema.Syntax)
                        {
                            var syntax = ArsAttributeSyntax.Create(schema.Syntax);
                            value = syntax.Deserialize(value.ToString());
                        }
                    }
                    this.SetPropertyValue(property.Name, value, false);
                }
            }
            else if (input is Hashtable || (null != psInput && null != (input = psInput.ImmediateBaseObject as Hashtable)))
            {
                // I haven't seen this happen yet, but we're ready in case it does
                // with a hashtable
                Hashtable ht = (Hashtable)input;
                foreach (DictionaryEntry de in ht)
                {
                    string key = de.Key as string;
                    // Keys that are not strings, or are empty, cannot name an attribute and are
                    // dropped.
                    if (string.IsNullOrEmpty(key))
                        continue;    // weird, but yeah

                    if (!this.ShouldProcessAttribute(key, skippedOnImport))
                        continue;

                    object value = de.Value;
                    if (this.fromImport && null != value)
                    {
                        IAttributeSchema schema = ((ISchemaCache)dc.Directory).GetAttributeSchema((string)de.Key);
                        if (null != schema && null != schema.Syntax)
                        {
                            var syntax = ArsAttributeSyntax.Create(schema.Syntax);
                            value = syntax.Deserialize(value.ToString());
                        }
                    }
                    this.SetPropertyValue((string)de.Key, value, false);
                }
            }
        }

        // this version sets all the attributes even if they were not explicitly set;
        // values are read from a cached copy
        protected virtual void UpdateAttributes(IObjectCache cache, bool creation)
        {
            this.UpdateAttributes(cache, null, creation);
        }

        /// <summary>
        /// Rules apply in this order: per-call exclusions, then the ExcludedProperties parameter,
        /// then default exclusions, then the include list. Any exclusion wins over inclusion. A
        /// non-empty include list rejects every name not on it. All comparisons ignore case.
        /// </summary>
        protected virtual bool ShouldProcessAttribute(string attributeName, string[] excludedAttributes)
        {
            if (excludedAttributes != null && excludedAttributes.Length > 0)
            {
                foreach (string excluded in excludedAttributes)
                {
                    if (string.Equals(excluded, attributeName, StringComparison.InvariantCultureIgnoreCase))
                        return false;
                }
            }

            if (this.excludedProperties != null && this.excludedProperties.Length > 0)
            {
                foreach (string excluded in this.excludedProperties)
                {
                    if (string.Equals(excluded, attributeName, StringComparison.InvariantCultureIgnoreCase))
                        return false;
                }
            }

            if (this.EffectiveUseDefaultExcludedPropertiesFlag)
            {
                bool proceed = true;
                // A retained name bypasses only the default exclusion list. An explicit exclusion
                // still removes it.
                if (null != this.propertiesThatShouldNotBeExcluded && 0 < this.propertiesThatShouldNotBeExcluded.Length)
                {
                    foreach (string propertiesOnRetain in this.propertiesThatShouldNotBeExcluded)
                    {
                        if (string.Equals(propertiesOnRetain, attributeName, StringComparison.InvariantCultureIgnoreCase))
                        {
                            proceed = false;
                            break;
                        }
                    }
                }
                if (proceed)
                {
                    foreach (string exProperty in SnapinSettings.DefaultExcludedProperties)
                    {
                        if (string.Equals(exProperty, attributeName, StringComparison.InvariantCultureIgnoreCase))
                            return false;
                    }
                }
            }

            if (this.includedProperties != null && this.includedProperties.Length > 0)
            {
                foreach (string included in this.includedProperties)
                {
                    if (string.Equals(included, attributeName, StringComparison.InvariantCultureIgnoreCase))
                        return true;
                }
                return false;
            }

            return true;
        }

        /// <summary>
        /// Every cached attribute that passes the filter is written, whether or not it was set
        /// explicitly.
        /// </summary>
        protected virtual void UpdateAttributes(IObjectCache cache, string[] excludedAttributes, bool creation)
        {
            foreach (ArsDirectoryAttribute attr in this._propertyCache)
            {
                if (!this.ShouldProcessAttribute(attr.Name, excludedAttributes))
                    continue;

                this.UpdateAttribute(cache, attr.Name, attr.Value, creation);
            }
        }

        protected bool useDefaultIncludedProperties = true;
        protected Dictionary<string, object> propertyValues =
            new Dictionary<string, object>(StringComparer.InvariantCultureIgnoreCase);
        protected string[] propertiesToLoad;

        /// <summary>
        /// Converts an input object that represents a modification type into an 
        /// ADSI management modification type.
        /// </summary>
        /// <param name="input">
        /// <para>
        /// The input object to convert.
        /// </para>
        /// </param>
        /// <returns></returns>
        /// <remarks>
        /// <para>The type of the input object can be a 
        /// <see cref="ModificationType">modification type</see> or a string.
        /// </para>
        /// </remarks>
        public static ADS_PROPERTY_OPERATION_ENUM GetControlCode(object input)
        {
            // Strings are parsed case-insensitively as ModificationType names, so ModificationType
            // values must match the ADSI operation codes numerically. Any other input is cast
            // straight to int and throws if it is not an int or an enum.
            if (input is string)
            {
                return (ADS_PROPERTY_OPERATION_ENUM)(int)Enum.Parse(typeof(ModificationType), (string)input, true);
            }
            return (ADS_PROPERTY_OPERATION_ENUM)(int)input;
        }

        /// <summary>
        /// A value can carry its own operation, either as a one-entry hashtable such as
        /// @{Append='x'} or as a DictionaryEntry. Otherwise it replaces the attribute's current
        /// value.
        /// </summary>
        public void UpdateAttribute(IObjectCache cache, string attributeName, object value, bool creation)
        {
            var cf = GetContainer().Resolve<IClassFactory>();
            ITopClass objWrapper = cf.GetTop(cache);

            // We must take into account Input as a PSObject, as it's
            // constructed, particularly from custom objects. It has to be converted to 
            // work with helper functions.
            ADS_PROPERTY_OPERATION_ENUM control = ADS_PROPERTY_OPERATION_ENUM.ADS_PROPERTY_UPDATE;
            PSObject inputPSObject = value as PSObject;
            if (null != inputPSObject)
            {
                value = inputPSObject.ImmediateBaseObject;
            }

            Hashtable inputObject = value as Hashtable;
            // A hashtable with more or fewer than one entry is not treated as an operation; it
            // falls through and is stored as the value itself.
            if (null != inputObject && 1 == inputObject.Count)
            {
                foreach (DictionaryEntry entry in inputObject)
                {
                    control = GetControlCode(entry.Key);
                    value = entry.Value;
                    break;
                }
            }
            else if (null != value)
            {
                // This is a probe: the cast throws for anything that is not a DictionaryEntry, and
                // the value is then used unchanged.
                try
                {
                    DictionaryEntry de = (DictionaryEntry)value;
                    control = GetControlCode(de.Key);
                    value = de.Value;
                }
                catch (InvalidCastException)
                { }
            }

            // A null or empty value clears the attribute on an existing object. On creation it is
            // skipped, because there is nothing to clear yet.
            if (null == value || string.Empty == value as string)
            {
                if (creation) return;
                control = ADS_PROPERTY_OPERATION_ENUM.ADS_PROPERTY_CLEAR;
                value = null;
            }
            else
            {
                // single values are wrapped into an array
                if (!value.GetType().IsArray)
                {
                    // The samAccountName limit is checked only for single values on user objects;
                    // array values bypass it.
                    if (string.Equals("user", objWrapper.ObjectClass, StringComparison.InvariantCultureIgnoreCase)
                            && attributeName.Equals("samAccountName", StringComparison.InvariantCultureIgnoreCase)
                            && value.ToString().Length > 20)
                        throw new ArsInvalidAttributeException(attributeName, "Attribute value exceeds the maximum length of 20 characters");
                    value = new object[] { value };
                }
            }
            switch (control)
            {
                case ADS_PROPERTY_OPERATION_ENUM.ADS_PROPERTY_APPEND:
                    foreach (object val in QConvert.ToArray(value))
                        cache.AddAttributeValue(attributeName, val);
                    break;
                case ADS_PROPERTY_OPERATION_ENUM.ADS_PROPERTY_CLEAR:
                    cache.SetAttributeValue(attributeName, null);
                    break;
                case ADS_PROPERTY_OPERATION_ENUM.ADS_PROPERTY_DELETE:
                    foreach (object val in QConvert.ToArray(value))
                        cache.DeleteAttributeValue(attributeName, val);
                    break;
                case ADS_PROPERTY_OPERATION_ENUM.ADS_PROPERTY_UPDATE:
                    cache.SetAttributeValue(attributeName, value);
                    break;
            }
        }

        #endregion /* Helpers */
    }
}
