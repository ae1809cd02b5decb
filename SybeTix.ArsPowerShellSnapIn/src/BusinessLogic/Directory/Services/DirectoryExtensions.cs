/*
 * Reads one attribute value from a single object by binding to its DN and running a base-scope
 * search. The search includes deleted objects and loads only the requested attribute.
 */
using SybeTix.ArsPowerShellSnapIn.DirectoryAccess;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.Services
{
	internal class DirectoryExtensions : IDirectoryExtensions
	{
		public DirectoryExtensions(IDirectory directory)
		{
			this.directory = directory;
		}

		object IDirectoryExtensions.GetAttributeValue(string objectDN, string attributeName)
		{
			using (IDirectoryObject rootDSE = directory.FastBindToObject(objectDN))
			using (IDirectorySearcher searcher = rootDSE.GetSearcher())
			{
				searcher.SearchScope = System.DirectoryServices.SearchScope.Base;
				searcher.Tombstone = true;
				searcher.AddAttributeToLoad(attributeName);

				ISearchResult result = searcher.FindOne();
				// Returns null when the result lacks the attribute. Both the searcher and the
				// bound object are disposed before either return.
				if (result.Contains(attributeName))
				{
					return result.GetAttributeValue(attributeName);
				}
			}
			return null;
		}

		readonly IDirectory directory;
	}
}
