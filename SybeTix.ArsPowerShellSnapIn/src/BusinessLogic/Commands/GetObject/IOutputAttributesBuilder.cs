/*
 * Declares computing IOutputAttributes from four inputs: search preferences, the ITypeDescriptor
 * produced by ITypeDescriptorBuilder, the search IConditions, and the raw parameters.
 * IOutputAttributesFactory declares include, exclude and mandatory lists over the same kinds of
 * input.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.GetObject
{
    using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Filtering;
    using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters;
    using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services.Search;

    public interface IOutputAttributesBuilder
    {
        IOutputAttributes CreateOutputAttributes(
            ISearchPreferences preferences,
            ITypeDescriptor typeDescriptor,
            IConditions conditions,
            IParameterCollection parameters);
    }
}
