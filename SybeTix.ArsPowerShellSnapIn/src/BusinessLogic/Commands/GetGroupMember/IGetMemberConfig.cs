/*
 * Holds a group DN and a Nested flag for IGroupMembershipReader.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.GetGroupMember
{
    public interface IGetMemberConfig
    {
        string GroupDN { get; }
        bool Nested { get; }
    }
}
