/*
 * Converts task statuses between their string form and the TaskStatus enumeration.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Tasks
{
    public interface ITaskStatusConverter
    {
        TaskStatus ConvertFromString(string status);

        string ConvertToString(TaskStatus status);
    }
}
