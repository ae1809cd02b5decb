/*
 * Converts a task action into its string form.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Tasks
{
    public interface ITaskActionConverter
    {
        string ConvertToString(TaskAction action);
    }
}
