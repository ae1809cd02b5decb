/*
 * Holds the settings for a directory read: search parameters, output parameters, an object class,
 * and a default search attribute and filter template. It turns these into the array of attribute
 * names to request. Default creates a new instance whose Output and Search come from their own
 * Default factories. Both GetPropertiesToLoad overloads read Output and Search without null
 * checks, so those two must be set. One overload starts from the default output attributes for
 * ObjectType and always adds objectClass and the searched attributes. The other starts from a
 * class schema. Clone copies the nested parameter objects through their own Clone.
 */
using System;
using System.Collections.Generic;
using System.DirectoryServices;
using SybeTix.ArsPowerShellSnapIn.Cmdlet;
using SybeTix.ArsPowerShellSnapIn.Common;
using SybeTix.ArsPowerShellSnapIn.DirectoryAccess;


namespace SybeTix.ArsPowerShellSnapIn.Data
{
    /// <summary>
    /// This class controls the default attribute behaviours for the Get - cmdlets
    /// </summary>
    public class ArsGetPreferences : ICloneable
    {

        /// <summary>
        /// Parameter to search for e.g. name or objectSid or specified property
        /// </summary>
        public ArsSearchParameters Search;

        /// <summary>
        /// Tailors how the results should be outputted
        /// </summary>
        public ArsObjectOutputParameters Output;

        /// <summary>
        /// This parameter sets the default object class in a search
        /// </summary>
        public string ObjectType;
        public string DefaultSearchAttribute = "anr";
        /// <summary>
        /// The {0} placeholder appears twice, so one value fills both clauses; for example "smith"
        /// gives (|(name=smith)(anr=smith)).
        /// </summary>
        public string DefaultSearchFilterTemplate = "(|(name={0})(anr={0}))";
        /// <summary>
        /// Leaves Search and Output null, so instances obtained any other way than Default or Clone
        /// cannot compute properties to load.
        /// </summary>
        private ArsGetPreferences()
        {
        }

        public static ArsGetPreferences Default
        {
            get
            {
                // Each read builds a fresh instance, so a caller that changes the result does not
                // change what later callers get.
                return new ArsGetPreferences
                {
                    Output = ArsObjectOutputParameters.Default,
                    Search = ArsSearchParameters.Default
                };
            }
        }

        /// <summary>
        /// Replaces the cmdlet parameters with the same shortname cmdlet parameter
        /// </summary>
        /// <param name="input"></param>
        public void SetObjectAttributes(object input)
        {
            // Search must already be set, as it is after Default; otherwise this throws
            // NullReferenceException.
            Search.ObjectAttributes.BatchSet(input);
        }

        public string[] GetPropertiesToLoad()
        {
            // The dictionary is used as a case-insensitive set, so "Mail" and "mail" collapse to
            // one key, and Remove ignores case too.
            Dictionary<string, object> propertyDictionary = new Dictionary<string, object>(StringComparer.InvariantCultureIgnoreCase);

            // Set default output properties if that is not to be overriden by using
            // "IncludeAllProperties"
            if (!Output.IncludeAllProperties)
            {

                // Additions run before every removal, so an exclusion always wins. For example,
                // "mail" in IncludedProperties and "MAIL" in ExcludedProperties leaves mail out.
                if (Output.UseDefaultIncludedProperties)
                {
                    foreach (var property in LegacyDirectoryObject.GetDefaultOutputAttributes(ObjectType))
                    {
                        propertyDictionary[property] = null;
                    }
                }

                if (Output.IncludedProperties != null)
                {
                    foreach (var property in Output.IncludedProperties)
                    {
                        propertyDictionary[property] = null;
                    }
                }

                if (Output.ExcludedProperties != null)
                {
                    foreach (var property in Output.ExcludedProperties)
                    {
                        propertyDictionary.Remove(property);
                    }
                }

                if (Output.UseDefaultExcludedProperties && SnapinSettings.DefaultExcludedProperties != null)
                {
                    foreach (var property in SnapinSettings.DefaultExcludedProperties)
                    {
                        propertyDictionary.Remove(property);
                    }
                }

                // Properties listed in DefaultPropertiesExcludedFromNonBaseSearch are dropped only
                // for OneLevel or Subtree searches; a Base read of a single object keeps them.
                if (Search.SearchScope != SearchScope.Base &&
                    SnapinSettings.DefaultPropertiesExcludedFromNonBaseSearch != null)
                {
                    foreach (var property in SnapinSettings.DefaultPropertiesExcludedFromNonBaseSearch)
                    {
                        propertyDictionary.Remove(property);
                    }
                }
            }

            // Always add objectClass - we need it to merge results from LDAP and GC
            propertyDictionary["objectClass"] = null;

            // Add properties used in cmdlet parameters
            foreach (ArsDirectoryAttribute attribute in Search.ObjectAttributes)
            {
                // These are added after all exclusions, so an attribute used as a search parameter
                // is requested even if an exclusion list names it.
                propertyDictionary[attribute.Name] = null;
            }

            var keys = new string[propertyDictionary.Count];
            propertyDictionary.Keys.CopyTo(keys, 0);

            return keys;
        }

        /// <summary>
        /// Here IncludeAllProperties adds every mandatory and optional schema attribute instead of
        /// skipping the filtering. The exclusion lists still apply afterwards, and objectClass and
        /// the search attributes are not added.
        /// </summary>
        public string[] GetPropertiesToLoad(IClassSchema classSchema)
        {
            // The dictionary uses the default case-sensitive comparer, so a duplicate differing
            // only in case stays as two keys, and Remove only removes an exact-case match.
            Dictionary<string, object> propertyDictionary = new Dictionary<string, object>();

            if (Output.IncludeAllProperties)
            {
                foreach (var prop in classSchema.MandatoryAttributes)
                    propertyDictionary[prop] = null;
                foreach (var prop in classSchema.OptionalAttributes)
                    propertyDictionary[prop] = null;
            }

            // Use default output properties unless that is overridden by UseDefault
            if (Output.UseDefaultIncludedProperties)
                foreach (var property in LegacyDirectoryObject.GetDefaultOutputAttributes(classSchema.Name))
                    propertyDictionary[property] = null;

            if (Output.IncludedProperties != null)
                foreach (var property in Output.IncludedProperties)
                    propertyDictionary[property] = null;

            // Always remove excluded properties
            if (Output.ExcludedProperties != null)
                foreach (var property in Output.ExcludedProperties)
                    propertyDictionary.Remove(property);

            if (Output.UseDefaultExcludedProperties && SnapinSettings.DefaultExcludedProperties != null)
                foreach (string property in SnapinSettings.DefaultExcludedProperties)
                    propertyDictionary.Remove(property);

            if (Search.SearchScope != SearchScope.Base && SnapinSettings.DefaultPropertiesExcludedFromNonBaseSearch != null)
                foreach (string property in SnapinSettings.DefaultPropertiesExcludedFromNonBaseSearch)
                    propertyDictionary.Remove(property);

            var keys = new string[propertyDictionary.Count];
            propertyDictionary.Keys.CopyTo(keys, 0);

            return keys;
        }

        #region ICloneable Members

        /// <summary>
        /// String fields are immutable and shared. If a nested Clone returns another type, the `as`
        /// cast leaves that member null.
        /// </summary>
        public object Clone()
        {
            var clone = new ArsGetPreferences();
            if (Search != null)
                clone.Search = Search.Clone() as ArsSearchParameters;
            if (Output != null)
                clone.Output = Output.Clone() as ArsObjectOutputParameters;
            clone.ObjectType = ObjectType;
            clone.DefaultSearchAttribute = DefaultSearchAttribute;
            clone.DefaultSearchFilterTemplate = DefaultSearchFilterTemplate;
            return clone;
        }

        #endregion
    }
}
