/*
 * Converts an untyped update value into an IAttributeModification, with separate entry points for
 * generic updates and identity updates.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.SetObject
{
    public interface IUpdateParameterConverter
    {
        IAttributeModification GenericUpdateToModification(object update);
        IAttributeModification IdentityUpdateToModification(object update);
    }
}
