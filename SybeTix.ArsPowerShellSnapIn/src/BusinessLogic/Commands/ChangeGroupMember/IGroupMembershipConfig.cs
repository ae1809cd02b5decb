/*
 * Carries a membership change: one action type applied across sequences of target groups and
 * members, each held as an object cache.
 */
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters;
using System.Collections.Generic;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.ChangeGroupMember
{
    public interface IGroupMembershipConfig
    {
        ChangeMembershipType ActionType { get; }
        IEnumerable<IObjectCache> TargetGroup { get; }
        IEnumerable<IObjectCache> Member { get; }
    }
}
