/*
 * Declares turning one attribute name and an untyped value into an ICondition from the Filtering
 * namespace.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.GetObject
{
    using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Filtering;

    public interface IConditionBuilder
    {
        ICondition CreateCondition(string attribute, object value);
    }
}
