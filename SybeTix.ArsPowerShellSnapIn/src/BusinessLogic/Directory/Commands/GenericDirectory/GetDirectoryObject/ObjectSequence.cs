/*
 * Turns directory search results into a lazy sequence of cached objects. Each result is built into
 * a cache object, kept only if the client-side filter matches, cut to the size limit, and then has
 * its attributes loaded. The sequence owns the search results and disposes them.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.GetDirectoryObject;
using SybeTix.ArsPowerShellSnapIn.DirectoryAccess;
using SybeTix.ArsPowerShellSnapIn.Utility.Linq;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.Commands.GenericDirectory.GetDirectoryObject
{
	#region Implementation

	internal class ObjectSequence : IObjectSequence
	{
		#region fields

		private readonly ISearchResultCollection searchResults;
		private readonly IDirectorySearchConfig config;
		private readonly IObjectCacheBuilder cacheBuilder;
		private readonly IAttributeLoader attributeLoader;

		#endregion

		#region constructors

		public ObjectSequence (IObjectCacheBuilder cacheBuilder, IAttributeLoader attributeLoader,
			ISearchResultCollection searchResults, IDirectorySearchConfig config)
		{
			this.searchResults = searchResults;
			this.config = config;
			this.cacheBuilder = cacheBuilder;
			this.attributeLoader = attributeLoader;
		}

		#endregion

		#region IObjectSequence Members

		public IEnumerator<IObjectCache> GetEnumerator ()
		{
			int sizeLimit = config.SearchPreferences.SizeLimit;
			// The filter runs before the limit, so the limit counts matching objects only.
			// Attributes are loaded only for objects that pass both. A limit of 3 passes 4 to
			// TakeNotZero, and a limit of 0 passes 0.
			return searchResults.Select (searchResult => cacheBuilder.Build (searchResult)).Where (
				obj => config.ClientFilter.Matches (obj)).TakeNotZero (sizeLimit == 0 ? 0 : sizeLimit + 1).Select (obj =>
					attributeLoader.LoadAttributes (obj, config)).GetEnumerator ();
		}

		IEnumerator IEnumerable.GetEnumerator ()
		{
			return GetEnumerator ();
		}

		public void Dispose ()
		{
			searchResults.Dispose ();
		}

		public bool Equals (ObjectSequence obj)
		{
			if (ReferenceEquals (null, obj)) return false;
			if (ReferenceEquals (this, obj)) return true;
			return Equals (obj.searchResults, searchResults) && Equals (obj.config, config) &&
				Equals (obj.cacheBuilder, cacheBuilder) && Equals (obj.attributeLoader, attributeLoader);
		}

		public override bool Equals (object obj)
		{
			if (ReferenceEquals (null, obj)) return false;
			if (ReferenceEquals (this, obj)) return true;
			// Only an exact ObjectSequence matches; its four fields are then compared with Equals.
			if (obj.GetType () != typeof (ObjectSequence)) return false;
			return Equals ((ObjectSequence) obj);
		}

		#endregion
	}

	#endregion
}
