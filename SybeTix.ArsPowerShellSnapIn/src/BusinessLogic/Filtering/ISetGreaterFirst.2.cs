/*
 * Takes the GreaterThen bound first; the result is already a usable condition.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Filtering
{
    public interface ISetGreaterFirst
    {
        ISetLesserSecond GreaterThen(string value);
    }
}
