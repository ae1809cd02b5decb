/*
 * Runs a directory search from a config and returns the found objects as a sequence.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.GetDirectoryObject
{
    public interface IDirectoryObjectSearcher
    {
        IObjectSequence Search(IDirectorySearchConfig config);
    }
}
