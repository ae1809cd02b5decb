namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.ChangeGroupMember {
    /// <summary>
    /// Provides ability to build <see cref="IGroupMembershipConfig"/> configuration based on user parameters.
    /// </summary>
    internal partial class GroupMembershipConfigBuilder : IGroupMembershipConfigBuilder {
    }
}
