/*
 * Maps task actions to server-format strings through a fixed two-entry dictionary that each
 * instance builds.
 */
using System.Collections.Generic;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Tasks
{
    /// <summary>
    /// Converts task action values between the client and the server format.
    /// </summary>
    class TaskActionConverter : ITaskActionConverter
    {
        public TaskActionConverter()
        {
            this.actionMap = new Dictionary<TaskAction, string>()
            {
                { TaskAction.Approve, "Approve"},
                { TaskAction.Reject, "Reject"},
            };
        }

        string ITaskActionConverter.ConvertToString(TaskAction action)
        {
            // The indexer throws KeyNotFoundException for any TaskAction other than Approve and
            // Reject, and no reverse conversion exists.
            return this.actionMap[action];
        }

        private readonly Dictionary<TaskAction, string> actionMap;
    }
}
