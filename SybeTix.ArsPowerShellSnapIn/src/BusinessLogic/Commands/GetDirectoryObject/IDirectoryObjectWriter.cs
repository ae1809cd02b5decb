/*
 * Writes search output; one overload takes objects, preferences and attribute names, the other
 * only the attribute names with no objects.
 */
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services.Search;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.GetDirectoryObject
{
    public interface IDirectoryObjectWriter
    {
        void Write(System.Collections.Generic.IEnumerable<IObjectCache> objects,
                   ISearchPreferences searchPreferences,
                   System.Collections.Generic.IEnumerable<string> attributes);

        void Write(System.Collections.Generic.IEnumerable<string> attributes);
    }
}
