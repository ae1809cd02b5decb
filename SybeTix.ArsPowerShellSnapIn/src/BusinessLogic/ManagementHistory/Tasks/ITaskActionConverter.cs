/*
 * Declares the string form of a TaskAction, in one direction only.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Tasks
{
    public interface ITaskActionConverter
    {
        string ConvertToString(TaskAction action);
    }
}
