/*
 * Turns a task action config into a request object.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.ExecuteTaskAction
{
    public interface ITaskActionRequestBuilder
    {
        ITaskActionRequest CreateRequest(ITaskActionConfig config);
    }
}
