/*
 * Describes one action to run on a task: the task ID, the action name and its parameters.
 */
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.ConfigHelpers;
using System.Collections.Generic;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.ExecuteTaskAction
{
    public interface ITaskActionConfig
    {
        string TaskID { get; }
        string Action { get; }
        IEnumerable<ActionParameter> Parameters { get; }
    }
}
