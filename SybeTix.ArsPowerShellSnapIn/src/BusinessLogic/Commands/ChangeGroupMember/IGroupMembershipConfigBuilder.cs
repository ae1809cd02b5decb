/*
 * Turns parameters into a membership config in two steps; PreProcessParameters returns a
 * collection of the same type CreateConfig takes, so its output can feed it.
 */
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.ChangeGroupMember
{
    public interface IGroupMembershipConfigBuilder
    {
        IParameterCollection PreProcessParameters(IParameterCollection parameters);
        IGroupMembershipConfig CreateConfig(IParameterCollection parameters);
    }
}
