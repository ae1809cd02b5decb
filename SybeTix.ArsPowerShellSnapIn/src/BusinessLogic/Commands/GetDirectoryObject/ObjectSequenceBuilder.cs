/*
 * Creates the object sequence that turns raw directory search results into cached objects, passing
 * on its cache builder and attribute loader.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.GetDirectoryObject
{
	#region Implementation

	internal class ObjectSequenceBuilder : IObjectSequenceBuilder
	{
		#region fields

		private readonly IObjectCacheBuilder cacheBuilder;
		private readonly IAttributeLoader attributeLoader;

		#endregion

		#region constructors

		public ObjectSequenceBuilder (IObjectCacheBuilder cacheBuilder, 
			IAttributeLoader attributeLoader)
		{
			this.cacheBuilder = cacheBuilder;
			this.attributeLoader = attributeLoader;
		}

		#endregion

		#region IObjectSequenceBuilder Members

		/// <summary>
		/// Each call returns a new sequence that takes over the search results; disposing the
		/// sequence disposes them.
		/// </summary>
		IObjectSequence IObjectSequenceBuilder.CreateObjectSequence (DirectoryAccess.ISearchResultCollection searchResults,
			IDirectorySearchConfig config)
		{
			return new Directory.Commands.GenericDirectory.GetDirectoryObject.ObjectSequence (
				cacheBuilder, attributeLoader, searchResults, config);
		}

		#endregion
	}

	#endregion
}
