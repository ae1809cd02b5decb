/*
 * Describes one attribute change: the attribute Name, a ModificationType, and the Values as an
 * object array.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.SetObject
{
    public interface IAttributeModification
    {
        string Name { get; }
        ModificationType Type { get; }
        object[] Values { get; }
    }
}
