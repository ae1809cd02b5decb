/*
 * Builds the output attribute set from four inputs: search preferences, the type descriptor,
 * search conditions and the parameters. IOutputAttributesFactory takes the same inputs, split
 * across its include, exclude and mandatory lists.
 */
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Filtering;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services.Search;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.GetDirectoryObject
{
    public interface IOutputAttributesBuilder
    {
        IOutputAttributes CreateOutputAttributes(ISearchPreferences preferences,
                                                 ITypeDescriptor typeDescriptor,
                                                 IConditions conditions,
                                                 IParameterCollection parameters);
    }
}
