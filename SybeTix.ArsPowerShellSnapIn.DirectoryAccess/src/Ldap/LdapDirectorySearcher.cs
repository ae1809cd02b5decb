/*
 * Exposes an ADSI-style searcher over raw LDAP. Every property and attribute method reads or
 * writes one LdapSearchPreferences object created for the search root. FindAll hands that same
 * object to a new LdapSearchResultCollection, which builds its request only when enumerated.
 * Settings changed after FindAll but before enumeration therefore still apply.
 */
using System;
using System.Collections.Generic;
using System.DirectoryServices;
using System.Linq;

namespace SybeTix.ArsPowerShellSnapIn.DirectoryAccess.Ldap
{
    /// <devdoc>
    /// Wrapper to encapsulate making LDAP queries dynamically and expose the same
    /// object interfaces as ADSI.
    /// </devdoc>
    class LdapDirectorySearcher : IDirectorySearcher, IDisposable
    {
        private readonly IDirectory directory;
        /// <summary>
        /// Shared by reference with every collection that FindAll returns.
        /// </summary>
        private readonly LdapSearchPreferences searchPref;

        public LdapDirectorySearcher(IDirectory directory, string searchRootDN)
        {
            this.directory = directory;
            searchPref = new LdapSearchPreferences(searchRootDN);
        }
        
        /// <summary>
        /// Holds no connection or other resource of its own, so there is nothing to release.
        /// </summary>
        void IDisposable.Dispose()
        {
            // do nothing
        }

        string IDirectorySearcher.AttributeScopeQuery
        {
            get { return searchPref.AttributeScopeQuery; }
            set { searchPref.AttributeScopeQuery = value; }
        }

        string IDirectorySearcher.Filter
        {
            get { return searchPref.Filter; }
            // A null or empty filter is replaced with "(objectClass=*)", which matches every
            // object.
            set { searchPref.Filter = string.IsNullOrEmpty(value) ? "(objectClass=*)" : value; }
        }

        int IDirectorySearcher.PageSize
        {
            get { return searchPref.PageSize; }
            set { searchPref.PageSize = value; }
        }

        void IDirectorySearcher.AddAttributeToLoad(string attribute)
        {
            // The attribute set ignores case, so adding "cn" after "CN" leaves a single entry.
            searchPref.Attributes.Add(attribute);
        }

        void IDirectorySearcher.AddAttributeRangeToLoad(string[] attributes)
        {
            searchPref.Attributes.UnionWith(attributes);
        }

        void IDirectorySearcher.ClearAttributes()
        {
            searchPref.Attributes.Clear();
        }

        void IDirectorySearcher.RemoveAttributeRangeToLoad(string[] attributes)
        {
            searchPref.Attributes.ExceptWith(attributes);
        }

        ReferralChasingOption IDirectorySearcher.ReferralChasing
        {
            get { return searchPref.ReferralChasing; }
            set { searchPref.ReferralChasing = value; }
        }

        SearchScope IDirectorySearcher.SearchScope
        {
            get { return searchPref.SearchScope; }
            set { searchPref.SearchScope = value; }
        }

        SecurityMasks IDirectorySearcher.SecurityMasks
        {
            get { return searchPref.SecurityMasks; }
            set { searchPref.SecurityMasks = value; }
        }

        int IDirectorySearcher.SizeLimit
        {
            get { return searchPref.SizeLimit; }
            set { searchPref.SizeLimit = value; }
        }

        bool IDirectorySearcher.Tombstone
        {
            get { return searchPref.Tombstone; }
            set { searchPref.Tombstone = value; }
        }

        /// <devdoc>
        /// Wrapper for FindOne. See the ADSI IDirectorySearch::FindOne API docs.
        /// </devdoc>
        ISearchResult IDirectorySearcher.FindOne()
        {
            // FirstOrDefault stops enumerating at the first result, so a paged search sends no
            // further page requests once an entry is yielded. A search with no match returns null.
            var result = FindAll();

            return result.FirstOrDefault();
        }

        /// <devdoc>
        /// Wrapper for FindAll. See the ADSI IDirectorySearch::FindAll API docs.
        /// </devdoc>
        public ISearchResultCollection FindAll()
        {
            // Each call returns a new collection; nothing is sent to the server until that
            // collection is enumerated.
            return new LdapSearchResultCollection(directory, searchPref);
        }
    }
}
