/*
 * A control is only a Name and Value pair, both strings.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory
{
    public interface IControl
    {
        string Name { get; }
        string Value { get; }
    }
}
