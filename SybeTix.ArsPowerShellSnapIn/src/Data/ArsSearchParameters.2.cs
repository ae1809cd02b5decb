using System;
using System.Collections.Generic;
using System.DirectoryServices;

using SybeTix.ArsPowerShellSnapIn.BusinessLogic;
using SybeTix.ArsPowerShellSnapIn.Common;


namespace SybeTix.ArsPowerShellSnapIn.Data
{
	/// <summary>
	/// Represents search parameters used by the Get-Q*Object and New-QueryObject cmdlets
	/// </summary>
	public class ArsSearchParameters : ICloneable
	{
        // Explicitly specified by the associated cmdlet
        private LdapFilter _defaultFilter = null;

        // User defined filter that is specified by -LdapFilter paremeter. It should
        // be combined with internal default filter IMP defined by derived cmdlet.
        private LdapFilter _explicitFilter = null;

        // Object attributes that are defined by -Attributes parameter
        private ArsPropertyCollection _objectAttributes = new ArsPropertyCollection();

        // -DontUseWildcards switch of -IncludeAllProperties
        private WildcardMode? _wildcardMode = null;

        /// <summary>
        /// Default caps a search at 1000 results, read in pages of 50.
        /// </summary>
        private int _sizeLimit = 1000;
        private int _pageSize = 50;

        private IdentityParameter _searchRoot = null;
        private SearchScope _searchScope = SearchScope.Subtree;

        private string _attributeScopeQuery = null;
        private bool _tombstone = false;

        private ClientSideFilters _clientFilters = null; 

        // Hides constructor for the class
        private ArsSearchParameters()
        {
        }

        /// <summary>
        /// Initializes a new instance of the ArsSearchParameters class.
        /// Assign a default IMP search filter that matches all directory objects.
        /// </summary>
        /// <value>A new instance of ArsSearchParameters</value>
        public static ArsSearchParameters Default
        {
            // Each read returns a new instance, so callers never share filter state.
            get { return new ArsSearchParameters() { _defaultFilter = LdapFilter.String("(objectClass=*)") }; }
        }

		/// <summary>
		/// Gets the literal textual definition of explicit LDAP filter
		/// </summary>
		/// <value>The explicit filter, for example, "(&(cn=*admin*)(objectClass=user))"</value>
		public string ExplicitLdapFilter
        {
            // Null when no -LdapFilter was given.
            get { return _explicitFilter != null ? _explicitFilter.Evaluate() : null; }
            set { _explicitFilter = LdapFilter.String(value); }
        }

		/// <summary>
		/// Gets the LDAP filter for the directory objects scope by examining explicit filter,
		/// PowerShell wildcards in object attributes
		/// </summary>
		/// <value>The effective LDAP filter</value>
		public string EffectiveLdapFilter
        {
            get
            {
                // With PowerShell wildcards the attribute values are not put in the LDAP filter;
                // only the default filter is sent.
                if(this.WildcardMode == WildcardMode.PowerShell)
                {
                    return _defaultFilter.Evaluate();
                }
                else
                {
                    LdapFilter res = _defaultFilter;

                    // An explicit filter replaces the attribute-built terms, combined with the
                    // default filter rather than the attributes.
                    if (_explicitFilter == null)
                    {
                        if (_objectAttributes.Count > 0)
                        {
                            List<LdapFilter> filters = new List<LdapFilter>();
                            filters.Add(_defaultFilter);

                            foreach (ArsDirectoryAttribute attr in _objectAttributes)
                            {
                                // Attribute values are matched upper-cased.
                                string val = attr.Value != null ? attr.Value.ToString().ToUpper() : null;

                                if (val != null)
                                {
                                    filters.Add(LdapFilter.AttributeEqual(attr.Name, val));
                                }
                            }

                            // The list already holds the default filter, so two or more means at
                            // least one attribute term was added.
                            if (filters.Count >= 2) res = LdapFilter.And(filters);
                        }
                    }
                    else
                    {
                        // Precondition for this branch: _defaultFilter is set, as Default does.
                        res = LdapFilter.And(_defaultFilter, _explicitFilter);
                    }

                    return res.Evaluate();
                }
            }
        }

		/// <summary>
		/// Gets or sets SizeLimit for the search
		/// </summary>
		/// <value>The size limit</value>
		public int SizeLimit
        {
            get { return _sizeLimit; }
            set { _sizeLimit = value; }
        }

		/// <summary>
		/// Gets or sets count of items per page
		/// </summary>
		/// <value>The size of page</value>
		public int PageSize
        {
            get { return _pageSize; }
            set { _pageSize = value; }
        }

		/// <summary>
		/// Gets or sets the search root
		/// </summary>
		/// <value>The search root identity</value>
		public IdentityParameter SearchRoot
        {
            get { return _searchRoot; }
            set { _searchRoot = value; }
        }

		/// <summary>
		/// Gets or sets the search scope
		/// </summary>
		/// <value>The search scope</value>
		public SearchScope SearchScope
        {
            get { return _searchScope; }
            set { _searchScope = value; }
        }

		/// <summary>
		/// Gets or sets the wildcard mode in use
		/// </summary>
		/// <value>The wildcard mode</value>
		public WildcardMode WildcardMode
        {
            // An explicit setting wins; otherwise the mode follows whether attribute values hold
            // PowerShell wildcards.
            get
            {
                if (_wildcardMode.HasValue)
                {
                    return _wildcardMode.Value;
                }
                else if (! _objectAttributes.ContainsPSWildcards())
                {
                    return WildcardMode.Default;
                }
                else
                {
                    return WildcardMode.PowerShell;
                }
            }
            set { _wildcardMode = value; }
        }

		/// <summary>
		/// Gets or sets the string that specifies the scope of directory attributes like '-Attributes xx\*'
		/// </summary>
		/// <value>The attribute scope query</value>
		public string AttributeScopeQuery
        {
            get { return _attributeScopeQuery; }
            set { _attributeScopeQuery = value; }
        }

		/// <summary>
		/// Gets the object attributes
		/// </summary>
		/// <value>The object attributes</value>
		public ArsPropertyCollection ObjectAttributes
        {
            get { return _objectAttributes; }
        }

		/// <summary>
		/// Gets or sets a value indicating whether filter by 'isDeleted' LDAP attribute is applied
		/// </summary>
		/// <value><c>true</c> if filter by tombstone attribute; otherwise, <c>false</c>.</value>
		public bool Tombstone
        {
            get { return _tombstone; }
            // Setting it to true adds the deleted-object terms once.
            set
            {
                if (value && !_tombstone)
                {
                    LdapFilter f1 = LdapFilter.AttributeEqual("isDeleted", "*");
                    // Keeps the Deleted Objects container itself out of the results.
                    LdapFilter f2 = LdapFilter.Not(LdapFilter.AttributeEqual("name", "Deleted Objects"));
                    LdapFilter f3 = LdapFilter.And(f1, f2);
                    AddFilter(f3);
                }
                _tombstone = value;
            }
        }

        /// <summary>
        /// Gets the client-specific side filters
        /// </summary>
        /// <returns>Side filters with initial filters applied</returns>
        public ClientSideFilters ClientFilters
        {
            get
            {
                // Created on first read, so a clone made before then carries no client filters.
                if (_clientFilters == null)
                {
                    _clientFilters = new ClientSideFilters();
                }

                return _clientFilters;
            }
        }

        /// <summary>
        /// Complements the current filter by specifying the specified filter conjunction
        /// </summary>
        /// <param name="filter">An additional filter</param>
        public void AddFilter(LdapFilter filter)
        {
            if (filter == null)
            {
                return;
            }

            // If we don't have a base filter, we just use our new filter.
            if (_defaultFilter == null)
            {
                _defaultFilter = filter;
                return;
            }

            // Each added filter narrows the search further by conjunction.
            _defaultFilter = LdapFilter.And(_defaultFilter, filter);
        }

        #region ICloneable

        /// <summary>
        /// Clone instance of ArsSearchParameters
        /// </summary>
        /// <returns>Copy of ArsSearchParameters</returns>
        public object Clone()
        {
            // Reference fields are cloned so changes to the copy do not reach the source.
            ArsSearchParameters par = new ArsSearchParameters();
            if(_objectAttributes!=null)
                par._objectAttributes = _objectAttributes.Clone() as ArsPropertyCollection;

            if (_defaultFilter != null)
                par._defaultFilter = _defaultFilter.Clone() as LdapFilter;
            if(_explicitFilter !=null)
                 par._explicitFilter = _explicitFilter.Clone() as LdapFilter;

            par._wildcardMode = _wildcardMode;

            par._sizeLimit = _sizeLimit;
            par._pageSize = _pageSize;

            if (_searchRoot != null)
                par._searchRoot = _searchRoot.Clone() as IdentityParameter;
            par._searchScope = _searchScope;

            par._attributeScopeQuery = _attributeScopeQuery;
            par._tombstone = _tombstone;

            if (_clientFilters != null)
                par._clientFilters = _clientFilters.Clone() as ClientSideFilters;
            return par;
        }
        #endregion
    }
}
