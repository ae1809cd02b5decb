/*
 * Changes one group's membership for one member, found by its path string, and saves the group
 * afterwards.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.ChangeGroupMember {
    /// <summary>
    /// Provides a default <see cref="IGroupMembershipActionRunner"/> implementation.
    /// </summary>
    internal partial class GroupMembershipActionRunner : IGroupMembershipActionRunner 
    {
        public void ChangeMembership(ChangeMembershipType type, IObjectCache group, IObjectCache member)
        {
            // Any type other than Remove falls through to an add.
            if (type == ChangeMembershipType.Remove)
                group.RemoveMember(member.Path.ToString());
            else
                group.AddMember(member.Path.ToString());
            group.Save();
        }
    }
}
