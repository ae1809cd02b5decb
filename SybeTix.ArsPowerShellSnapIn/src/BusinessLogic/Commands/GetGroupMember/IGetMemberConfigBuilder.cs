/*
 * Declares building, from an IParameterCollection, the IGetMemberConfig that
 * IGroupMembershipReader consumes.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.GetGroupMember
{
    using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters;

    public interface IGetMemberConfigBuilder
    {
        IGetMemberConfig Create(IParameterCollection parameters);
    }
}
