/*
 * Carries a membership change request: the action to take, plus the target groups and members.
 */
using System.Collections.Generic;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.ChangeGroupMember {
    /// <summary>
    /// Provides default <see cref="IGroupMembershipConfig"/> implementation.
    /// </summary>
    internal partial class GroupMembershipConfig : IGroupMembershipConfig {
        public ChangeMembershipType ActionType { get; set; }
        /// <summary>
        /// Groups and members are both sequences, so one request can name several of each.
        /// </summary>
        public IEnumerable<IObjectCache> TargetGroup { get; set; }
        public IEnumerable<IObjectCache> Member { get; set; }
    }
}
