/*
 * Fluent step that turns a value into an equality condition.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Filtering
{
    public interface ISetEqual
    {
        ICondition EqualTo(object value);
    }
}
