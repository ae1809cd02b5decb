/*
 * Identifies a task by its string ID together with its ITask object.
 */
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Tasks;
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters
{
    public interface ITaskIdentity
    {
        string ID { get; }
        ITask Task { get; }
    }
}
