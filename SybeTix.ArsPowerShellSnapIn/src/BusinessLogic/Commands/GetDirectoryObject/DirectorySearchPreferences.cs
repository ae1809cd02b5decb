using System.DirectoryServices;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services.Search;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.GetDirectoryObject
{
    /// <summary>
    /// Provides generic search preferences to be shared through series of <see cref="IDirectoryObjectSearcher"/> specific classes.
    /// </summary>
    internal class DirectorySearchPreferences : ISearchPreferences
    {
        /// <summary>
        /// Attribute scope query (ASQ) for the search.
        /// </summary>
        public string AttributeScopeQuery { get; internal set; }

        /// <summary>
        /// Number of object per LDAP search page.
        /// </summary>
        public int PageSize { get; internal set; }

        /// <summary>
        /// Search root (null means default).
        /// </summary>
        public string SearchRoot { get; internal set; }

        /// <summary>
        /// Search scope.
        /// </summary>
        public SearchScope SearchScope { get; internal set; }

        /// <summary>
        /// Maximum objects to return (0 means unlimited).
        /// </summary>
        public int SizeLimit { get; internal set; }

        /// <summary>
        /// Wildcard mode for anr and client-side search.
        /// </summary>
        public WildcardMode WildcardMode { get; internal set; }

        /// <summary>
        /// Whether search supports tombstone.
        /// </summary>
        public bool Tombstone { get; internal set; }

        /// <summary>
        /// Object type to be searched for.
        /// </summary>
        public string Type { get; internal set; }

        /// <summary>
        /// Whether to convert attribute values to user friendly values.
        /// </summary>
        public bool ConvertToUserFriendly { get; internal set; }

        /// <summary>
        /// Load all attributes after search.
        /// </summary>
        public bool LoadAllAttributesAfterSearch { get; internal set; }

        /// <summary>
        /// Whether property should return human readable values instead quest specific classes.
        /// </summary>
        public bool ReturnPropertyNamesOnly { get; internal set; }

        /// <summary>
        /// Whether shell should return objects instead of strings.
        /// </summary>
        public bool SerializeObjects { get; internal set; }

        /// <summary>
        /// Gets or sets security masks.
        /// </summary>
        public SecurityMasks SecurityMask { get; internal set; }
    }
}
