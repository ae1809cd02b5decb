/*
 * Declares two Write overloads: one emits IObjectCache results using search preferences and the
 * requested attribute names, the other takes attribute names alone.
 */
using System.Collections.Generic;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.GetObject
{
    using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services.Search;

    public interface IDirectoryObjectWriter
    {
        void Write(IEnumerable<IObjectCache> objects, ISearchPreferences searchPreferences, IEnumerable<string> attributes);
        void Write(IEnumerable<string> attributes);
    }
}
