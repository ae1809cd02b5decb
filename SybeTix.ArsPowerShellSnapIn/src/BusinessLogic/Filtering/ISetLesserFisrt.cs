/*
 * Sets an upper bound first; the result is a condition that may add a lower bound.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Filtering
{
    public interface ISetLesserFisrt
    {
        ISetGreaterSecond LesserThen(string value);
    }
}
