/*
 * Sets a lower bound first; the result is already a condition that may add an upper bound.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Filtering
{
    public interface ISetGreaterFirst
    {
        ISetLesserSecond GreaterThen(string value);
    }
}
