/*
 * Carries the settings of a directory search and the filters applied to its results.
 * ArsSearchParameters builds the LDAP filter string from a default filter, which is set up by
 * Default and extended through AddFilter and Tombstone. The default filter is ANDed with either an
 * explicit filter or equality terms taken from ObjectAttributes. In PowerShell wildcard mode only
 * the default filter is used. ClientSideFilters holds creation and change date ranges, which are
 * tested in code against each LegacyDirectoryObject. Both classes copy themselves through Clone.
 */
using System;
using System.Collections.Generic;
using System.DirectoryServices;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic;
using SybeTix.ArsPowerShellSnapIn.Common;
using SybeTix.ArsPowerShellSnapIn.Utility;


namespace SybeTix.ArsPowerShellSnapIn.Data
{
    public class ClientSideFilters : ICloneable
    {
        private DateTime? _createdAfter = null;
        private DateTime? _createdBefore = null;
        private DateTime? _changedAfter = null;
        private DateTime? _changedBefore = null;

        // Defines all dates of creation
        public DateTime CreatedAt
        {
            // Covers the whole calendar day of value, from midnight to one millisecond before the
            // next midnight, whatever time of day value carries.
            set
            {
                _createdAfter = value.Date;
                _createdBefore = value.Date.AddDays(1).AddMilliseconds(-1);
            }
        }
        public DateTime CreatedBefore
        {
            // Only fills an empty bound, so CreatedAt wins in either order: it overwrites both
            // bounds, while this setter never replaces a bound already set. A second CreatedBefore
            // is also ignored.
            set
            {
                // Let 'CreatedAt' take a precedence
                if (_createdBefore == null)
                    _createdBefore = value;
            }
        }
        public DateTime CreatedAfter
        {
            set
            {
                // Let 'CreatedAt' take a precedence
                if (_createdAfter == null)
                    _createdAfter = value;
            }
        }

        // Define all dates of changed
        public DateTime ChangedAt
        {
            // Same whole-day range as CreatedAt, for the modification date; ChangedAfter and
            // ChangedBefore likewise only fill empty bounds.
            set
            {
                _changedAfter = value.Date;
                _changedBefore = value.Date.AddDays(1).AddMilliseconds(-1);
            }
        }
        public DateTime ChangedAfter
        {
            set
            {
                // Let 'ChangedAt' take a precedence
                if (_changedAfter == null)
                    _changedAfter = value;
            }
        }
        public DateTime ChangedBefore
        {
            set
            {
                // Let 'ChangedAt' take a precedence
                if (_changedBefore == null)
                    _changedBefore = value;
            }
        }

        /// <summary>
        /// Both bounds are inclusive, and a missing bound leaves that side open; with neither set,
        /// every object passes.
        /// </summary>
        public bool MatchCreationDate(LegacyDirectoryObject dirObject)
        {
            if (!_createdAfter.HasValue && !_createdBefore.HasValue)
            {
                return true;
            }
            else if (_createdAfter.HasValue && _createdBefore.HasValue)
            {
                return dirObject.CreationDate >= _createdAfter.Value && dirObject.CreationDate <= _createdBefore.Value;
            }
            else if (_createdAfter.HasValue)
            {
                return dirObject.CreationDate >= _createdAfter.Value;
            }
            else if (_createdBefore.HasValue)
            {
                return dirObject.CreationDate <= _createdBefore;
            }

            return true;

        }
        /// <summary>
        /// Same rule as MatchCreationDate, using ModificationDate and the changed range.
        /// </summary>
        public bool MatchChangedDate(LegacyDirectoryObject dirObject)
        {
            if (!_changedAfter.HasValue && !_changedBefore.HasValue)
            {
                return true;
            }
            else if (_changedAfter.HasValue && _changedBefore.HasValue)
            {
                return dirObject.ModificationDate >= _changedAfter.Value && dirObject.ModificationDate <= _changedBefore.Value;
            }
            else if (_changedAfter.HasValue)
            {
                return dirObject.ModificationDate >= _changedAfter.Value;
            }
            else if (_changedBefore.HasValue)
            {
                return dirObject.ModificationDate <= _changedBefore;
            }

            return true;

        }

        #region ICloneable Members

        /// <summary>
        /// Copies the four nullable bounds by value, so later setter calls on either object do not
        /// affect the other.
        /// </summary>
        public object Clone()
        {
            ClientSideFilters filter = new ClientSideFilters();
            filter._createdAfter = _createdAfter;
            filter._createdBefore = _createdBefore;
            filter._changedAfter = _changedAfter;
            filter._changedBefore = _changedBefore;
            return filter;
        }

        #endregion
    }

    public class ArsSearchParameters : ICloneable
    {
        /// <summary>
        /// Private, so instances come from Default or Clone; a bare instance has no default filter
        /// until AddFilter gives it one.
        /// </summary>
        private ArsSearchParameters()
        {
        }

        public static ArsSearchParameters Default
        {
            get
            {
                ArsSearchParameters sp = new ArsSearchParameters();
                // (objectClass=*) matches every object, so the default narrows nothing until
                // AddFilter ANDs terms onto it.
                sp._defaultFilter = LdapFilter.String("(objectClass=*)");
                return sp;
            }
        }

        private LdapFilter _defaultFilter = null;
        private LdapFilter _explicitFilter = null;
        private int _sizeLimit = 1000;
        private int _pageSize = 50;
        private IdentityParameter _searchRoot = null;
        private SearchScope _searchScope = SearchScope.Subtree;
        private string _attributeScopeQuery = null;
        private bool _tombstone = false;
        private ArsPropertyCollection _objectAttributes = new ArsPropertyCollection();
        private ClientSideFilters _clientFilters = null;
        private WildcardMode? _wildcardMode = null;

        public string ExplicitLdapFilter
        {
            get
            {
                // Null until a value is set; the getter returns the evaluated filter.
                if (_explicitFilter == null)
                    return null;

                return _explicitFilter.Evaluate();
            }
            set { _explicitFilter = LdapFilter.String(value); }
        }

        public string EffectiveLdapFilter
        {
            get
            {
                // In PowerShell wildcard mode neither the explicit filter nor ObjectAttributes go
                // into the string; only the default filter is returned.
                if (this.WildcardMode == WildcardMode.PowerShell)
                    return _defaultFilter.Evaluate();

                LdapFilter tempFilter = _defaultFilter;
                // An explicit filter replaces the attribute terms entirely.
                if (_explicitFilter != null)
                {
                    tempFilter = LdapFilter.And(_defaultFilter, _explicitFilter);
                }
                else
                {
                    if (_objectAttributes.Count > 0)
                    {
                        List<LdapFilter> allfilters = new List<LdapFilter>();
                        allfilters.Add(_defaultFilter);
                        foreach (ArsDirectoryAttribute attr in _objectAttributes)
                        {
                            // Values are upper-cased, and attributes whose value is null are
                            // skipped. With one attribute holding "x" and another null, allfilters
                            // is [default, (name=X)], so the result is their AND.
                            string value = attr.Value == null ? null : attr.Value.ToString().ToUpper();
                            if (value != null)
                                allfilters.Add(LdapFilter.AttributeEqual(attr.Name, value));
                        }

                        // Count stays at one when every value was null, and the default filter is
                        // then used alone.
                        if (allfilters.Count >= 2)
                            tempFilter = LdapFilter.And(allfilters);
                    }

                }
                return tempFilter.Evaluate();
            }
        }

        public int SizeLimit
        {
            get { return _sizeLimit; }
            set { _sizeLimit = value; }
        }

        public int PageSize
        {
            get { return _pageSize; }
            set { _pageSize = value; }
        }

        public IdentityParameter SearchRoot
        {
            get { return _searchRoot; }
            set { _searchRoot = value; }
        }

        public SearchScope SearchScope
        {
            get
            {
                return _searchScope;
            }
            set { _searchScope = value; }
        }

        public WildcardMode WildcardMode
        {
            get
            {
                // An explicit setting wins. Otherwise PowerShell mode is chosen when any object
                // attribute holds a PowerShell wildcard, and that mode drops the attribute terms
                // from EffectiveLdapFilter.
                if (_wildcardMode != null)
                    return _wildcardMode.Value;

                if (!_objectAttributes.ContainsPSWildcards())
                {
                    return WildcardMode.Default;
                }

                return WildcardMode.PowerShell;
            }

            set
            {
                _wildcardMode = value;
            }
        }

        public string AttributeScopeQuery
        {
            get { return _attributeScopeQuery; }
            set { _attributeScopeQuery = value; }
        }

        public ArsPropertyCollection ObjectAttributes
        {
            get { return _objectAttributes; }
        }

        public bool Tombstone
        {
            get { return _tombstone; }
            set
            {
                _tombstone = value;

                // When set to true, ANDs a term for isDeleted=* and name not equal to Deleted Objects
                // into the default filter through AddFilter.
                LdapFilter term1 = LdapFilter.AttributeEqual("isDeleted", "*");
                LdapFilter term2 = LdapFilter.Not(LdapFilter.AttributeEqual("name", "Deleted Objects"));
                LdapFilter filter = LdapFilter.And(term1, term2);

                // Each true assignment ANDs the term again; a false one leaves the default filter
                // as it is.
                if (value)
                    AddFilter(filter);
            }
        }

        public ClientSideFilters ClientFilters
        {
            get
            {
                // Created on first read, so this never returns null; Clone copies it only if it
                // has been created.
                if (_clientFilters == null)
                    _clientFilters = new ClientSideFilters();
                return _clientFilters;
            }
        }

        public void AddFilter(LdapFilter filter)
        {
            // Null is ignored. The first filter becomes the default, and later ones are ANDed onto
            // it: Default then AddFilter(f) gives And((objectClass=*), f).
            if (filter == null)
                return;

            if (_defaultFilter == null)
            {
                _defaultFilter = filter;
                return;
            }

            _defaultFilter = LdapFilter.And(_defaultFilter, filter);

        }

        #region ICloneable Members

        /// <summary>
        /// Filters, attributes and the search root are copied through their own Clone; value fields
        /// and the scope query string are assigned directly.
        /// </summary>
        public object Clone()
        {
            ArsSearchParameters p = new ArsSearchParameters();

            if (_objectAttributes != null)
                p._objectAttributes = _objectAttributes.Clone() as ArsPropertyCollection;

            if (_defaultFilter != null)
                p._defaultFilter = _defaultFilter.Clone() as LdapFilter;
            if (_explicitFilter != null)
                p._explicitFilter = _explicitFilter.Clone() as LdapFilter;
            p._wildcardMode = _wildcardMode;
            p._sizeLimit = _sizeLimit;
            p._pageSize = _pageSize;
            if (_searchRoot != null)
                p._searchRoot = _searchRoot.Clone() as IdentityParameter;
            p._searchScope = _searchScope;
            p._attributeScopeQuery = _attributeScopeQuery;
            p._tombstone = _tombstone;
            if (_clientFilters != null)
                p._clientFilters = _clientFilters.Clone() as ClientSideFilters;

            return p;
        }

        #endregion
    }
}
