/*
 * Converts a task type into its string form, one way only.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Tasks
{
    public interface ITaskTypeConverter
    {
        string ConvertToString(TaskType type);
    }
}
