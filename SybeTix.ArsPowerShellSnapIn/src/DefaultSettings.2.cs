/*
 * Supplies the snap-in's default search, output, attribute and inactive-account settings by
 * reading each value from SnapinSettings, ProgressManager or the inactive-accounts policy at the
 * moment a property is read. Nothing is cached in this class, so later changes to those sources
 * show up on the next read.
 */
using System.Collections.Generic;
using System.Linq;
using System.DirectoryServices;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.Classes;
using SybeTix.ArsPowerShellSnapIn.Progress;

using PolicyManager = SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.InactiveAccountsManager;

namespace SybeTix.ArsPowerShellSnapIn
{
    public class DefaultSettings : IDefaultSettings, IDefaultAttributes,
        IDefaultOutputSettings, IDefaultSearchSettings
    {
        #region IDefaultSearchSettings Members

        /// <summary>
        /// The search scope, size limit, page size and wildcard mode pass straight through from
        /// SnapinSettings.
        /// </summary>
        public SearchScope SearchScope
        {
            get { return SnapinSettings.DefaultSearchScope; }
        }

        public int SizeLimit
        {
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

        #endregion

        #region IDefaultAttributes Members

        /// <summary>
        /// Every attribute-list property turns a null setting into an empty sequence, so callers
        /// can enumerate the result without a null check. A configured empty array is returned as
        /// it is.
        /// </summary>
        public IEnumerable<string> DefaultAttributesForGenericObject
        {
            get
            {
                string[] attributes = SnapinSettings.DefaultOutputPropertiesForAdObject;
                return attributes ?? Enumerable.Empty<string>();
            }
        }

        public IEnumerable<string> DefaultAttributesForUser
        {
            get
            {
                string[] attributes = SnapinSettings.DefaultOutputPropertiesForUserObject;
                return attributes ?? Enumerable.Empty<string>();
            }
        }

        public IEnumerable<string> DefaultAttributesForGroup
        {
            get
            {
                string[] attributes = SnapinSettings.DefaultOutputPropertiesForGroupObject;
                return attributes ?? Enumerable.Empty<string>();
            }
        }

        public IEnumerable<string> DefaultAttributesForComputer
        {
            get
            {
                string[] attributes = SnapinSettings.DefaultOutputPropertiesForComputerObject;
                return attributes ?? Enumerable.Empty<string>();
            }
        }

        public IEnumerable<string> DefaultAttributesForPasswordSettingObject
        {
            get
            {
                string[] attributes = SnapinSettings.DefaultOutputPropertiesForPasswordSettingsObject;
                return attributes ?? Enumerable.Empty<string>();
            }
        }

        /// <summary>
        /// Attributes listed here are left out of output for every search.
        /// </summary>
        public IEnumerable<string> ExcludeAttributes
        {
            get
            {
                string[] attributes = SnapinSettings.DefaultExcludedProperties;
                return attributes ?? Enumerable.Empty<string>();
            }
        }

        /// <summary>
        /// Attributes listed here are left out only when the search is not a base-scope search.
        /// </summary>
        public IEnumerable<string> ExcludeAttributesIfNonBaseSearch
        {
            get
            {
                string[] attributes = SnapinSettings.DefaultPropertiesExcludedFromNonBaseSearch;
                return attributes ?? Enumerable.Empty<string>();
            }
        }

        /// <summary>
        /// Names the Integer8 attributes whose values hold negative time spans, so they can be
        /// shown as intervals instead of raw numbers.
        /// </summary>
        public IEnumerable<string> TimeSpanAttributes
        {
            get
            {
                string[] attributes = SnapinSettings.Integer8AttributesThatContainNegativeTimeSpans;
                return attributes ?? Enumerable.Empty<string>();
            }
        }

        /// <summary>
        /// Names the Integer8 attributes whose values hold date-times.
        /// </summary>
        public IEnumerable<string> DateTimeAttributes
        {
            get
            {
                string[] attributes = SnapinSettings.Integer8AttributesThatContainDateTimes;
                return attributes ?? Enumerable.Empty<string>();
            }
        }

        #endregion

        #region IDefaultOutputSettings Members

        public bool ShowProgress
        {
            // The progress policy is fetched again on every read, so ShowProgress and
            // ProgressThreshold each make their own call.
            get { return ProgressManager.GetProgressPolicy().ShowProgress; }
        }

        public int ProgressThreshold
        {
            get { return ProgressManager.GetProgressPolicy().Threshold; }
        }

        #endregion

        #region IDefaultInactiveAccountsSettings Members

        /// <summary>
        /// Each inactive-account period makes a fresh GetPolicy call through the PolicyManager
        /// alias for InactiveAccountsManager.
        /// </summary>
        public int AccountExpiredPeriod
        {
            get { return PolicyManager.GetPolicy().AccountExpiratonPeriod; }
        }

        public int AccountNotLoggedOnPeriod
        {
            get { return PolicyManager.GetPolicy().NotLoggedOnPeriod; }
        }

        public int PasswordNotChangedPeriod
        {
            get { return PolicyManager.GetPolicy().PasswordNotChangedPeriod; }
        }

        #endregion
    }
}
