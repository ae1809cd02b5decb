using System.Linq;
using SybeTix.ArsPowerShellSnapIn.DirectoryAccess;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.GetDirectoryObject
{
    /// <summary>
    /// Provides lazy <see cref="IObjectCache"/> sequence search implementation based on <see cref="IDirectorySearchConfig"/>.
    /// </summary>
    /// <remarks>
    /// Thread-safety: no thread-safety guarantee.
    /// </remarks>
    internal class DirectoryObjectSearcher : IDirectoryObjectSearcher
    {
        private readonly IDirectory directory;

        private readonly IObjectSequenceBuilder sequenceBuilder;

        /// <summary>
        /// Initializes a new instance of the <see cref="DirectoryObjectSearcher"/> class.
        /// </summary>
        /// <param name="directory">Allows to access directory.</param>
        /// <param name="sequenceBuilder">Builds object sequence.</param>
        public DirectoryObjectSearcher(IDirectory directory, IObjectSequenceBuilder sequenceBuilder)
        {
            this.directory = directory;
            this.sequenceBuilder = sequenceBuilder;
        }

        /// <summary>
        /// Searches for object sequence based on configuration.
        /// </summary>
        /// <param name="config">Search configuration to use.</param>
        /// <returns>Lazy object sequence that corresponds to the configuration.</returns>
        IObjectSequence IDirectoryObjectSearcher.Search(IDirectorySearchConfig config)
        {
            // The root and the searcher are disposed when the block ends, after FindAll has
            // produced the result collection handed to the sequence builder.
            using (var searchRoot = this.directory.FastBindToObject(config.SearchPreferences.SearchRoot))
            using (var searcher = searchRoot.GetSearcher())
            {
                searcher.Filter = config.LdapFilter;
                // ToArray takes the include list once, as it stands now, before it is passed on.
                searcher.AddAttributeRangeToLoad(config.Attributes.IncludeAttributes.ToArray());
                // A positive page size makes the server return results in pages of that many
                // objects; 0 turns paging off.
                searcher.PageSize = config.SearchPreferences.PageSize;
                searcher.SearchScope = config.SearchPreferences.SearchScope;
                searcher.SecurityMasks = config.SearchPreferences.SecurityMask;
                // A limit of 0 sets no cap on the number of results.
                searcher.SizeLimit = 0;
                searcher.Tombstone = config.SearchPreferences.Tombstone;
                searcher.AttributeScopeQuery = config.SearchPreferences.AttributeScopeQuery;
            
                return this.sequenceBuilder.CreateObjectSequence(searcher.FindAll(), config);
            }
        }
    }
}
