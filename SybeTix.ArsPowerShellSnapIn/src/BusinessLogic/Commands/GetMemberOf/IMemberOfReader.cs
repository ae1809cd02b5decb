/*
 * Declares reading into an IObjectSequence from a shared IDirectorySearchConfig plus the
 * object-specific IMemberOfConfig.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.GetMemberOf
{
    using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.GetObject;

    public interface IMemberOfReader
    {
        IObjectSequence Read(IDirectorySearchConfig searchConfig, IMemberOfConfig memberOfConfig);
    }
}
