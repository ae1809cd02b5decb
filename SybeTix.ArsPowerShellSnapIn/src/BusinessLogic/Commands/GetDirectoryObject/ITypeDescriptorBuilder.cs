/*
 * Derives a type descriptor from search preferences, the descriptor IOutputAttributesFactory uses
 * for its include list.
 */
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services.Search;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.GetDirectoryObject
{
    public interface ITypeDescriptorBuilder
    {
        ITypeDescriptor CreateTypeDescriptor(ISearchPreferences preferences);
    }
}
