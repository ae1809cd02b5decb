/*
 * Turns one IAttribute into one IAttributeModification, the form that IModificationWriter applies
 * to an object.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.SetObject
{
    public interface IModificationBuilder
    {
        IAttributeModification GetModification(IAttribute attribute);
    }
}
