/*
 * Declares building, from an IParameterCollection, the IMemberOfConfig read by IMemberOfReader.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.GetMemberOf
{
    using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters;

    public interface IMemberOfConfigBuilder
    {
        IMemberOfConfig Create(IParameterCollection parameters);
    }
}
