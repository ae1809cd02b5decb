/*
 * Creates an IPasswordProcessor from an IDirectory, the only input it is given.
 */
using SybeTix.ArsPowerShellSnapIn.DirectoryAccess;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.SetObject
{
    public interface IPasswordProcessorFactory
    {
        IPasswordProcessor Create(IDirectory directory);
    }
}
