/*
 * Declares reading into an IObjectSequence by combining a generic IDirectorySearchConfig with the
 * group-specific IGetMemberConfig.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.GetGroupMember
{
    using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.GetObject;

    public interface IGroupMembershipReader
    {
        IObjectSequence Read(IDirectorySearchConfig searchConfig, IGetMemberConfig memberConfig);
    }
}
