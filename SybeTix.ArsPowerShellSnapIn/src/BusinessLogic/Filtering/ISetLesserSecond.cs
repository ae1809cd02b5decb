/*
 * A condition holding a lower bound that may still take an upper one.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Filtering
{
    public interface ISetLesserSecond : ICondition
    {
        ICondition LesserThen(string value);
    }
}
