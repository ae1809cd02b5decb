/*
 * Declares running a directory search described by an IDirectorySearchConfig and yielding
 * IObjectCache results.
 */
using System.Collections.Generic;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.GetObject
{
    public interface IDirectoryObjectSearcher
    {
        IEnumerable<IObjectCache> Search(IDirectorySearchConfig config);
    }
}
