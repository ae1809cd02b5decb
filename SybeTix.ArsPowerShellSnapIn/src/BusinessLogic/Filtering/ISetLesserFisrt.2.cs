/*
 * Takes the LesserThen bound first, returning a condition that accepts GreaterThen.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Filtering
{
    public interface ISetLesserFisrt
    {
        ISetGreaterSecond LesserThen(string value);
    }
}
