/*
 * Holds what the runner needs to execute one action: the task ID, the action in string form, and
 * the extra name/value parameters sent with it. All three values are set in the constructor and
 * cannot be changed from outside afterwards.
 */
using System.Collections.Generic;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.ConfigHelpers;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.ExecuteTaskAction
{
    internal class TaskActionConfig : ITaskActionConfig
    {
        public TaskActionConfig(string taskID, string action, IEnumerable<ActionParameter> parameters)
        {
            TaskID = taskID;
            Action = action;
            Parameters = parameters;
        }

        #region ITaskActionConfig Members

        public string TaskID { get; private set; }

        public string Action { get; private set; }

        public IEnumerable<ActionParameter> Parameters { get; private set; }

        #endregion
    }
}
