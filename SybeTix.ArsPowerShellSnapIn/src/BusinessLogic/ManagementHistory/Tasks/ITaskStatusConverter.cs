/*
 * Declares two-way mapping between TaskStatus values and their string form.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Tasks
{
    public interface ITaskStatusConverter
    {
        TaskStatus ConvertFromString(string status);
        string ConvertToString(TaskStatus status);
    }
}
