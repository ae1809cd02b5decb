/*
 * A condition holding an upper bound that may still take a lower one.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Filtering
{
    public interface ISetGreaterSecond : ICondition
    {
        ICondition GreaterThen(string value);
    }
}
