using System.Collections.Generic;
using System.Linq;
using System.Text;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory;
using SybeTix.ArsPowerShellSnapIn.DirectoryAccess;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.GetObject
{
	/// <summary>
	/// The implementation of the <see cref="IDirectoryObjectSearcher"/>
	/// </summary>
	internal class DirectoryObjectSearcher : IDirectoryObjectSearcher
	{
		/// <summary>
		/// The underlying directory
		/// </summary>
        private readonly IDirectory directory;

		/// <summary>
		/// The service for building a collection of objects from search result
		/// </summary>
		private readonly IObjectSequenceBuilder sequenceBuilder;

		/// <summary>
		/// Initializes a new instance of the <see cref="DirectoryObjectSearcher"/> class.
		/// </summary>
		/// <param name="directory">The Directory Variables.</param>
		/// <param name="sequenceBuilder">The object sequence builder.</param>
        public DirectoryObjectSearcher(IDirectory directory, IObjectSequenceBuilder sequenceBuilder)
		{
			this.directory = directory;
			this.sequenceBuilder = sequenceBuilder;
		}

		/// <summary>
		/// Searches for objects in the directory
		/// </summary>
		/// <param name="config">The search configuration</param>
		/// <returns></returns>
		IEnumerable<IObjectCache> IDirectoryObjectSearcher.Search(IDirectorySearchConfig config)
		{
			// The root list is taken once. Each root gets the configured controls appended, and
			// the results of all roots are joined into one sequence in root order. An empty root
			// list yields an empty sequence.
			var searchRoots = config.SearchPreferences.SearchRoot.ToList();
		    var searchResults = searchRoots.Select(searchRoot => new { searchRoot, searchRootWithControls = AppendControls(searchRoot, config.SearchPreferences.Controls)})
			               .SelectMany(a => SearchFromRoot(config, a.searchRootWithControls), (a, result) => result);
		    return sequenceBuilder.CreateObjectSequence(searchResults, config, false);
		}

		/// <summary>
		/// Appends each control as "//name=value" after the root, in enumeration order. For root
		/// "R" with controls a=1 and b=2 the result is "R//a=1//b=2". With no controls the root
		/// comes back unchanged.
		/// </summary>
		private static string AppendControls(string searchRoot, IEnumerable<IControl> controls)
		{
		    var uriBuilder = controls.Aggregate(new StringBuilder(searchRoot), 
		        (sb, ctrl) => sb.Append("//").Append(ctrl.Name).Append("=").Append(ctrl.Value));
		    return uriBuilder.ToString();
		}

		/// <summary>
		/// Binds to one root and runs a single search, taking every search setting from the config
		/// except the size limit.
		/// </summary>
		private IEnumerable<ISearchResult> SearchFromRoot(IDirectorySearchConfig config, string searchRootDN)
		{
            using (IDirectoryObject root = directory.FastBindToObject(searchRootDN))
			{
				using (IDirectorySearcher searcher = root.GetSearcher())
				{
					searcher.Filter = config.LdapFilter;
					// The include list is turned into an array here, so it must not be null.
					searcher.AddAttributeRangeToLoad(config.Attributes.IncludeAttributes.ToArray());
				    searcher.PageSize = config.SearchPreferences.PageSize;
					searcher.SearchScope = config.SearchPreferences.SearchScope;
					searcher.SecurityMasks = config.SearchPreferences.SecurityMask;
					searcher.SizeLimit = 0; //Always report all the results we can to help determine which ones were filtered by the line-of-sight
					searcher.Tombstone = config.SearchPreferences.Tombstone;
                    searcher.AttributeScopeQuery = config.SearchPreferences.AttributeScopeQuery;
                    return searcher.FindAll();
				}
			}
		}
	}
}
