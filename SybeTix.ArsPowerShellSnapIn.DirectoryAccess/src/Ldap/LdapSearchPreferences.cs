using System;
using System.Collections.Generic;
using System.DirectoryServices;

namespace SybeTix.ArsPowerShellSnapIn.DirectoryAccess.Ldap
{
    /// <summary>
    /// These are the search settings that one searcher and every result collection it creates share
    /// by reference. A change made after FindAll is seen the next time the collection is
    /// enumerated.
    /// </summary>
    internal class LdapSearchPreferences
    {
        public LdapSearchPreferences(string searchRoot)
        {
            // Attribute names ignore case, so "cn" and "CN" take a single slot in the set.
            Attributes = new HashSet<string>(StringComparer.InvariantCultureIgnoreCase);
            AttributeScopeQuery = null;
            // The default filter matches every object.
            Filter = "(objectClass=*)";
            // A value of 0 means no paging and no size limit; the result collection checks for
            // PageSize > 0 before it pages.
            PageSize = 0;
            SizeLimit = 0;
            ReferralChasing = ReferralChasingOption.All;
            SearchScope = SearchScope.Subtree;
            SecurityMasks = SecurityMasks.None;
            Tombstone = false;
            SearchRoot = searchRoot;
        }

        /// <devdoc>
        /// Gets or sets the attribute scope query (ASQ).
        /// </devdoc>        
        public string AttributeScopeQuery { get; set; }

        /// <devdoc>
        /// Gets or sets the filter string.
        /// </devdoc>
        public string Filter { get; set; }

        /// <devdoc>
        /// Gets or sets the number of objects to request per batch.
        /// </devdoc>
        public int PageSize { get; set; }

        /// <devdoc>
        /// Gets or sets the referral chasing option.
        /// </devdoc>
        public ReferralChasingOption ReferralChasing { get; set; }

        /// <devdoc>
        /// Gets the distinguished name for the search root.
        /// </devdoc>
        public string SearchRoot { get; private set; }

        /// <devdoc>
        /// Gets or sets the scope of the search.
        /// </devdoc>
        public SearchScope SearchScope { get; set; }

        /// <devdoc>
        /// Gets or sets the security masks used for attribute filtering.
        /// </devdoc>
        public SecurityMasks SecurityMasks { get; set; }

        /// <devdoc>
        /// Gets or sets the size limit or maximum number of objects to return.
        /// </devdoc>
        public int SizeLimit { get; set; }

        /// <devdoc>
        /// Gets or sets a flag to show deleted items.
        /// </devdoc>
        public bool Tombstone { get; set; }

        /// <devdoc>
        /// Gets the attributes to load for the results.
        /// </devdoc>
        public HashSet<string> Attributes { get; private set; }
    }
}
