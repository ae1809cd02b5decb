/*
 * Declares rendering an ITaskActionRequest as a string; the format is left to implementers.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.ExecuteTaskAction
{
    public interface ITaskActionRequestSerializer
    {
        string Serialize(ITaskActionRequest request);
    }
}
