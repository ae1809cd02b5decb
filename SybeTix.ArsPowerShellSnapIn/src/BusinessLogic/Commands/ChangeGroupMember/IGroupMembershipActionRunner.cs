/*
 * Applies one add or remove, chosen by the type argument, to a single group and member pair.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.ChangeGroupMember
{
    public interface IGroupMembershipActionRunner
    {
        void ChangeMembership(ChangeMembershipType type, IObjectCache group, IObjectCache member);
    }
}
