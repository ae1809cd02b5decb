/*
 * Declares the step that completes a condition by fixing one equal value.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Filtering
{
    public interface ISetEqual
    {
        ICondition EqualTo(object value);
    }
}
