/*
 * Condition produced after LesserThen; GreaterThen can add the second bound.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Filtering
{
    public interface ISetGreaterSecond : ICondition
    {
        ICondition GreaterThen(string value);
    }
}
