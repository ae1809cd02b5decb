/*
 * Lazily turns raw search results into loaded object caches. Each enumeration builds a fresh
 * pipeline: optional duplicate removal by path, wrapping in an object cache, the client-side
 * filter, a size cap, and then attribute loading. Results are pulled one at a time, so work stops
 * as soon as the consumer, such as DirectoryObjectWriter, stops iterating.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using SybeTix.ArsPowerShellSnapIn.DirectoryAccess;
using SybeTix.ArsPowerShellSnapIn.Utility.Linq;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.GetObject
{
   internal class ObjectSequence : IEnumerable<IObjectCache>
   {
      private readonly IEnumerable< ISearchResult > searchResults;
      private readonly IDirectorySearchConfig config;
      private readonly IObjectCacheBuilder cacheBuilder;
      private readonly IAttributeLoader attributeLoader;
      private readonly bool removeDuplicates;

      public ObjectSequence( IObjectCacheBuilder cacheBuilder,
                             IAttributeLoader attributeLoader,
                             IEnumerable< ISearchResult > searchResults,
                             IDirectorySearchConfig config,
                             bool removeDuplicates )
      {
         this.searchResults = searchResults;
         this.config = config;
         this.cacheBuilder = cacheBuilder;
         this.attributeLoader = attributeLoader;
         this.removeDuplicates = removeDuplicates;
      }

      public IEnumerator<IObjectCache> GetEnumerator()
      {
         // A new set for each enumeration, so duplicates are removed within one pass only, never
         // across passes.
         var resultsHash = new HashSet< string >();

         var sizeLimit = config.SearchPreferences.SizeLimit;

         return  searchResults
            .Where( sr => !removeDuplicates || resultsHash.Add( sr.Path ) )
            .Select( searchResult => cacheBuilder.FromSearchResult( searchResult ) )
            .Where( obj => config.ClientFilter.Matches( obj ) )
            .TakeNotZero( sizeLimit == 0 ? 0 : sizeLimit + 1 )
            .Select( obj => attributeLoader.LoadAttributes( obj, config ) )
            .GetEnumerator();
      }

      IEnumerator IEnumerable.GetEnumerator()
      {
         return GetEnumerator();
      }

      /// <summary>
      /// Two sequences are equal when their search results, config, cache builder and attribute
      /// loader are each equal by object.Equals.
      /// </summary>
      public bool Equals(ObjectSequence obj)
		{
         if ( ReferenceEquals( null, obj ) ) 
            return false;
         if ( ReferenceEquals( this, obj ) ) 
            return true;
         return Equals( obj.searchResults, searchResults ) && Equals( obj.config, config ) && Equals( obj.cacheBuilder, cacheBuilder ) && Equals( obj.attributeLoader, attributeLoader );
		}

      public override bool Equals(object obj)
		{
         if (ReferenceEquals( null, obj )) 
            return false;
         if (ReferenceEquals( this, obj )) 
            return true;
         // An exact type match is required, so an instance of a derived type never equals an
         // ObjectSequence.
         if (obj.GetType() != typeof(ObjectSequence)) 
            return false;
         return Equals((ObjectSequence) obj);
		}
   }
}
