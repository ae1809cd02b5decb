/*
 * Extracts search conditions from the parameter collection, in the type IClientFilterFactory and
 * IOutputAttributesBuilder accept.
 */
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Filtering;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.GetDirectoryObject
{
    public interface ISearchConditionsBuilder
    {
        IConditions CreateConditions(IParameterCollection parameters);
    }
}
