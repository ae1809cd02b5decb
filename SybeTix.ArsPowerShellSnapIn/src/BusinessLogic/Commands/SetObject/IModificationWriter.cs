/*
 * Applies one IAttributeModification per call to the given IObjectCache, so several changes need
 * several calls.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.SetObject
{
    public interface IModificationWriter
    {
        void ApplyModification(
            IObjectCache cache, IAttributeModification modification);
    }
}
