/*
 * Condition produced after GreaterThen; LesserThen can add the second bound.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Filtering
{
    public interface ISetLesserSecond : ICondition
    {
        ICondition LesserThen(string value);
    }
}
