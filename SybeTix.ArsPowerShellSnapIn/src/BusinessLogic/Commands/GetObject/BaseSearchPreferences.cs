using System.Collections;
using System.Collections.Generic;
using System.DirectoryServices;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services.Search;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.GetObject
{
	/// <summary>
	/// Describes search preferences for base scope search aka attribute base search
	/// </summary>
	internal class BaseSearchPreferences : ISearchPreferences
	{
		/// <summary>
		/// The initial search preferences
		/// </summary>
		private readonly ISearchPreferences preferences;

		/// <summary>
		/// The target object DN
		/// </summary>
		private readonly string objectDN;

		/// <summary>
		/// Initializes a new instance of the <see cref="BaseSearchPreferences"/> class.
		/// </summary>
		/// <param name="initialPreferences">The initial preferences.</param>
		/// <param name="objectDN">The target object DN.</param>
		public BaseSearchPreferences(ISearchPreferences initialPreferences, string objectDN)
		{
			// Wraps the initial preferences. The root becomes the one object DN, the scope is
			// Base, page size and size limit are zero, and the attribute-scoped query is null.
			// Every other value passes through from the initial preferences.
			this.preferences = initialPreferences;
			this.objectDN = objectDN;
		}

        /// <summary>
        /// Gets or sets the Attribute-Scoped Query attribute
        /// </summary>
        string ISearchPreferences.AttributeScopeQuery { get { return null; } }

        /// <summary>
		/// Gets or sets the pagination page size
		/// </summary>
		int ISearchPreferences.PageSize
		{
			// A base search returns at most one object, so paging is turned off with zero.
			get { return 0; }
		}

		/// <summary>
		/// Gets or sets the root container to perform search from
		/// </summary>
		IEnumerable<string> ISearchPreferences.SearchRoot
		{
			// A single-element root, so the searcher runs exactly one search against the object.
			get { return new[] { objectDN }; }
		}

		/// <summary>
		/// Gets or sets the search scope
		/// </summary>
		SearchScope ISearchPreferences.SearchScope
		{
			// Base scope confines the search to the object itself, so the filter only confirms
			// whether that one object matches.
			get { return SearchScope.Base; }
		}

		/// <summary>
		/// Gets or sets the maximal number of objects to retrieve
		/// </summary>
		int ISearchPreferences.SizeLimit
		{
			// Zero means no limit. The searcher sets its size limit to zero in any case.
			get { return 0; }
		}

		/// <summary>
		/// Gets the mode of wildcards processing on evaluation of LDAP query filter conditions
		/// </summary>
		WildcardMode ISearchPreferences.WildcardMode
		{
			get { return preferences.WildcardMode; }
		}

		/// <summary>
		/// Gets a value indicating whether deleted objects are included in the search
		/// </summary>
		bool ISearchPreferences.Tombstone
		{
			get { return preferences.Tombstone; }
		}

		/// <summary>
		/// Gets or sets the object class
		/// </summary>
		string ISearchPreferences.Type
		{
			get { return preferences.Type; }
		}

		/// <summary>
		/// Indicates whether to convert each attribute value to a user-friendly representation
		/// </summary>
		bool ISearchPreferences.ConvertToUserFriendly
		{
			get { return preferences.ConvertToUserFriendly; }
		}

		/// <summary>
		/// Indicates whether to load all attributes explicitly, after search completes
		/// </summary>
		bool ISearchPreferences.LoadAllAttributesAfterSearch
		{
			get { return preferences.LoadAllAttributesAfterSearch; }
		}

		/// <summary>
		/// Indicates whether only names of attributes should be loaded for each search result,
		/// without attribute values
		/// </summary>
		bool ISearchPreferences.ReturnPropertyNamesOnly
		{
			get { return preferences.ReturnPropertyNamesOnly; }
		}

		/// <summary>
		/// Indicates whether the search result must be serialized and output in file
		/// </summary>
		bool ISearchPreferences.SerializeObjects
		{
			get { return preferences.SerializeObjects; }
		}

		/// <summary>
		/// Indicates what specific information from the DACL should be included in the search results
		/// </summary>
		SecurityMasks ISearchPreferences.SecurityMask
		{
			get { return preferences.SecurityMask; }
		}

		/// <summary>
		/// List of LDAP server controls to be used to perform the query
		/// </summary>
		public IEnumerable<IControl> Controls
		{
			get { return preferences.Controls; }
		}

		/// <summary>
		/// Indicates if FSP Lookup is Enabled/Disabled
		/// </summary>
		public bool LookupFSP
		{
			get { return preferences.LookupFSP; }
		}

		/// <summary>
		/// Indicates whether performance progress should be displayed or not
		/// </summary>
		public bool ShowProgress
		{
			get { return preferences.ShowProgress; }
		}

		/// <summary>
		/// Activity name for Progress
		/// </summary>
		public string ActivityName
		{
			get { return preferences.ActivityName; }
		}

		/// <summary>
		/// Object threshold for Progress
		/// </summary>
		public int ProgressThreshold
		{
			get { return preferences.ProgressThreshold; }
		}
	}
}
