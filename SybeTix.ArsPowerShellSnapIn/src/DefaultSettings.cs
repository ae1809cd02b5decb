/*
 * Exposes the snap-in's configured defaults through IDefaultSettings. Each property reads the
 * static SnapinSettings value on every access, so a changed setting shows up at the next read.
 * Scalar settings pass through unchanged. Every attribute-name list turns a null setting into an
 * empty sequence, so callers can enumerate it without null checks.
 */
using System.Collections.Generic;
using System.DirectoryServices;
using System.Linq;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic;

namespace SybeTix.ArsPowerShellSnapIn
{
    public class DefaultSettings
        : IDefaultSettings
    {
        /// <summary>
        /// Read from SnapinSettings on each access, because this class stores nothing of its own.
        /// </summary>
        public SearchScope SearchScope
        {
            get { return SnapinSettings.DefaultSearchScope; }
        }

        public int SizeLimit
        {
            // Passed through as configured. No range check is made here, so zero or negative
            // values reach callers unchanged.
            get { return SnapinSettings.DefaultSizeLimit; }
        }

        public int PageSize
        {
            get { return SnapinSettings.DefaultPageSize; }
        }

        public WildcardMode WildcardMode
        {
            get { return SnapinSettings.DefaultWildcardMode; }
        }

        public IEnumerable<string> DefaultAttributesForGenericObject
        {
            get
            {
                // The setting's array is returned as it is, without being copied in this class.
                string[] ldapDisplayNames = SnapinSettings.DefaultOutputPropertiesForAdObject;
                // Null means no list is configured. An empty sequence is returned instead, so
                // foreach and LINQ calls do not fail.
                if (null == ldapDisplayNames)
                    return Enumerable.Empty<string>();
                return ldapDisplayNames;
            }
        }

        public IEnumerable<string> DefaultAttributesForUser
        {
            get
            {
                string[] ldapDisplayNames = SnapinSettings.DefaultOutputPropertiesForUserObject;
                if (null == ldapDisplayNames)
                    return Enumerable.Empty<string>();
                return ldapDisplayNames;
            }
        }

        public IEnumerable<string> DefaultAttributesForGroup
        {
            get
            {
                string[] ldapDisplayNames = SnapinSettings.DefaultOutputPropertiesForGroupObject;
                if (null == ldapDisplayNames)
                    return Enumerable.Empty<string>();
                return ldapDisplayNames;
            }
        }

        public IEnumerable<string> DefaultAttributesForComputer
        {
            get
            {
                string[] ldapDisplayNames = SnapinSettings.DefaultOutputPropertiesForComputerObject;
                if (null == ldapDisplayNames)
                    return Enumerable.Empty<string>();
                return ldapDisplayNames;
            }
        }

        public IEnumerable<string> DefaultAttributesForPasswordSettingObject
        {
            get
            {
                string[] ldapDisplayNames = SnapinSettings.DefaultOutputPropertiesForPasswordSettingsObject;
                if (null == ldapDisplayNames)
                    return Enumerable.Empty<string>();
                return ldapDisplayNames;
            }
        }

        public IEnumerable<string> ExcludeAttributes
        {
            get
            {
                string[] ldapDisplayNames = SnapinSettings.DefaultExcludedProperties;
                if (null == ldapDisplayNames)
                    return Enumerable.Empty<string>();
                return ldapDisplayNames;
            }
        }

        public IEnumerable<string> ExcludeAttributesIfNonBaseSearch
        {
            get
            {
                // Kept apart from ExcludeAttributes. The two lists are returned independently, and
                // nothing here merges them.
                string[] ldapDisplayNames = SnapinSettings.DefaultPropertiesExcludedFromNonBaseSearch;
                if (null == ldapDisplayNames)
                    return Enumerable.Empty<string>();
                return ldapDisplayNames;
            }
        }

        public IEnumerable<string> TimeSpanAttributes
        {
            get
            {
                // TimeSpanAttributes and DateTimeAttributes both list Integer8 attributes, split
                // by what the setting names say the stored number holds. Nothing here checks
                // whether a name appears in both lists.
                string[] ldapDisplayNames = SnapinSettings.Integer8AttributesThatContainNegativeTimeSpans;
                if (null == ldapDisplayNames)
                    return Enumerable.Empty<string>();
                return ldapDisplayNames;
            }
        }

        public IEnumerable<string> DateTimeAttributes
        {
            get
            {
                string[] ldapDisplayNames = SnapinSettings.Integer8AttributesThatContainDateTimes;
                if (null == ldapDisplayNames)
                    return Enumerable.Empty<string>();
                return ldapDisplayNames;
            }
        }
    }
}
