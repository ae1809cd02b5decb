using SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Tasks;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters
{
    /// <summary>
    /// Provides input value that used to search for associated management task.
    /// </summary>
    public interface ITaskIdentity  
    {
        /// <summary>
        /// Gets the identifier of a task. 
        /// </summary>
        string ID { get; }

        /// <summary>
        /// Gets the management task as property-value collection. 
        /// </summary>
        ITask Task { get; }
    }
}
