namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.ChangeGroupMember {
    /// <summary>
    /// Provides default <see cref="IGroupMembershipConfig"/> implementation.
    /// </summary>
    internal partial class GroupMembershipConfig : IGroupMembershipConfig {
    }
}
