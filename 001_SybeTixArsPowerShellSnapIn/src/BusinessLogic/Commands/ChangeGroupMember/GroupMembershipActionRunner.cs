namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.ChangeGroupMember {
    /// <summary>
    /// Provides a default <see cref="IGroupMembershipActionRunner"/> implementation.
    /// </summary>
    internal partial class GroupMembershipActionRunner : IGroupMembershipActionRunner 
    {
    }
}
