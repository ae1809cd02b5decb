/*
 * Declares parsing an IParameterCollection into the IConditions that output-attribute building
 * takes.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.GetObject
{
    using BusinessLogic.Filtering;
    using Parameters;

    public interface ISearchConditionsBuilder
    {
        IConditions CreateConditions(IParameterCollection parameters);
    }
}
