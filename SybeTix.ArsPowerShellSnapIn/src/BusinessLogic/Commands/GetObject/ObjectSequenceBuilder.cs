/*
 * Hands its cache builder and attribute loader to a new ObjectSequence on each call. No search
 * results are read here, because ObjectSequence walks them only when enumerated.
 */
using System.Collections.Generic;
using SybeTix.ArsPowerShellSnapIn.DirectoryAccess;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.GetObject
{
	internal class ObjectSequenceBuilder : IObjectSequenceBuilder
	{
      private readonly IObjectCacheBuilder cacheBuilder;
      private readonly IAttributeLoader attributeLoader;

      public ObjectSequenceBuilder( IObjectCacheBuilder cacheBuilder, IAttributeLoader attributeLoader )
      {
         this.cacheBuilder = cacheBuilder;
         this.attributeLoader = attributeLoader;
      }

      /// <summary>
      /// Every call returns a separate sequence over the given results.
      /// </summary>
      IEnumerable<IObjectCache> IObjectSequenceBuilder.CreateObjectSequence( IEnumerable<ISearchResult> searchResults, IDirectorySearchConfig config, bool removeDuplicates )
		{
         return new ObjectSequence( cacheBuilder, attributeLoader, searchResults, config, removeDuplicates );
		}
	}
}
