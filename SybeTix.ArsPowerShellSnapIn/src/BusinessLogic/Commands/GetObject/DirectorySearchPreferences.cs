using System.Collections.Generic;
using System.DirectoryServices;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services.Search;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.GetObject
{
	/// <summary>
	/// Describes the search preferences
	/// </summary>
	internal class DirectorySearchPreferences : ISearchPreferences
	{
        /// <summary>
        /// Gets or sets the Attribute-Scoped Query attribute
        /// </summary>
        public string AttributeScopeQuery { get; internal set; }

		/// <summary>
		/// Gets or sets the pagination page size
		/// </summary>
		public int PageSize { get; internal set; }

		/// <summary>
		/// Gets or sets the root container to perform search from
		/// </summary>
		public IEnumerable<string> SearchRoot { get; internal set; }

		/// <summary>
		/// Gets or sets the search scope
		/// </summary>
		public SearchScope SearchScope { get; internal set; }

		/// <summary>
		/// Gets or sets the maximal number of objects to retrieve
		/// </summary>
		public int SizeLimit { get; internal set; }

		/// <summary>
		/// Gets the mode of wildcards processing on evaluation of LDAP query filter conditions
		/// </summary>
		public WildcardMode WildcardMode { get; internal set; }

		/// <summary>
		/// Gets or sets a value indicating whether deleted objects are included in the search
		/// </summary>
		public bool Tombstone { get; internal set; }

		/// <summary>
		/// Gets or sets the object class
		/// </summary>
		public string Type { get; internal set; }

		/// <summary>
		/// Indicates whether to convert each attribute value to a user-friendly representation
		/// </summary>
		public bool ConvertToUserFriendly { get; internal set; }

		/// <summary>
		/// Indicates whether to load all attributes explicitly, after search completes
		/// </summary>
		public bool LoadAllAttributesAfterSearch { get; internal set; }

		/// <summary>
		/// Indicates whether only names of attributes should be loaded for each search result,
		/// without attribute values
		/// </summary>
		public bool ReturnPropertyNamesOnly { get; internal set; }

		/// <summary>
		/// Indicates whether the search result must be serialized and output in file
		/// </summary>
		public bool SerializeObjects { get; internal set; }

        /// <summary>
        /// Indicates what specific information from the DACL should be included in the search results
        /// </summary>
        public SecurityMasks SecurityMask { get; internal set; }

        /// <summary>
        /// List of LDAP server controls to be used to perform the query
        /// </summary>
        public IEnumerable<IControl> Controls { get; internal set; }

        /// <summary>
        /// Indicates if FSP Lookup is Enabled/Disabled
        /// </summary>
        public bool LookupFSP { get; internal set; }

        /// <summary>
        /// Indicates whether performance progress should be displayed or not
        /// </summary>
        public bool ShowProgress { get; internal set; }

        /// <summary>
        /// Activity name for Progress
        /// </summary>
        public string ActivityName { get; internal set; }

        /// <summary>
        /// Object threshold for Progress
        /// </summary>
        public int ProgressThreshold { get; internal set; }
    }
}
