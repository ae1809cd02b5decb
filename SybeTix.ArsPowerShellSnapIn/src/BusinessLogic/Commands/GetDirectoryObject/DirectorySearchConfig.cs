using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Filtering;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services.Search;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.GetDirectoryObject
{
    /// <summary>
    /// Provides search configuration for <see cref="IDirectoryObjectSearcher"/> and its related classes.
    /// </summary>
    internal class DirectorySearchConfig : IDirectorySearchConfig
    {
        /// <summary>
        /// Fields are assigned only in the constructor, so one instance can be handed to the
        /// searcher, the sequence builder and the attribute loader without any of them changing it.
        /// </summary>
        private readonly ISearchPreferences searchPreferences;

        private readonly IOutputAttributes attributes;

        private readonly IClientSideFilter clientFilter;

        /// <summary>
        /// Filter text already evaluated from an LdapFilter; the searcher assigns it to the
        /// directory searcher as is.
        /// </summary>
        private readonly string ldapFilter;

        /// <summary>
        /// Initializes a new instance of the <see cref="DirectorySearchConfig"/> class.
        /// </summary>
        /// <param name="searchPreferences">Represents basic search preferences like types etc.</param>
        /// <param name="attributes">Represents dirv attributes to be loaded during search.</param>
        /// <param name="clientFilter">Represents client-side filter.</param>
        /// <param name="ldapFilter">LDAP filter.</param>
        public DirectorySearchConfig(ISearchPreferences searchPreferences, IOutputAttributes attributes, IClientSideFilter clientFilter, string ldapFilter)
        {
            // Arguments are not checked, so a null part fails only when a consumer reads it.
            this.searchPreferences = searchPreferences;
            this.attributes = attributes;
            this.clientFilter = clientFilter;
            this.ldapFilter = ldapFilter;
        }
        
        /// <summary>
        /// Represents basic search preferences like types etc.
        /// </summary>
        ISearchPreferences IDirectorySearchConfig.SearchPreferences
        {
            get { return this.searchPreferences; }
        }
        
        /// <summary>
        /// Represents output attribute configuration to be used during search.
        /// </summary>
        IOutputAttributes IDirectorySearchConfig.Attributes
        {
            get { return attributes; }
        }
        
        /// <summary>
        /// Provides client-side filter to be used during search.
        /// </summary>
        IClientSideFilter IDirectorySearchConfig.ClientFilter
        {
            get { return clientFilter; }
        }

        /// <summary>
        /// Gets LDAP filter.
        /// </summary>
        string IDirectorySearchConfig.LdapFilter
        {
            get { return this.ldapFilter; }
        }
    }
}
