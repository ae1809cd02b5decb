/*
 * A named attribute paired with its value, both read-only here.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic
{
    public interface IAttribute
    {
        string Name { get; }
        object Value { get; }
    }
}
