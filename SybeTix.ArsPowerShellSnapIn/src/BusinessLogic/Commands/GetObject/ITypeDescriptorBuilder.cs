/*
 * Declares deriving from ISearchPreferences the ITypeDescriptor that output-attribute building
 * consumes.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.GetObject
{
    using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services.Search;

    public interface ITypeDescriptorBuilder
    {
        ITypeDescriptor CreateTypeDescriptor(ISearchPreferences preferences);
    }
}
