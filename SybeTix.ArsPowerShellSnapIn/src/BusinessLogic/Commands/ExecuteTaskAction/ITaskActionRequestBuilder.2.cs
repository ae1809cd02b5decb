/*
 * Declares mapping an ITaskActionConfig to an ITaskActionRequest, linking config and serializer.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.ExecuteTaskAction
{
    public interface ITaskActionRequestBuilder
    {
        ITaskActionRequest CreateRequest(ITaskActionConfig config);
    }
}
