/*
 * Immutable holder for the values an action run needs: the task ID, the action name and its
 * parameters. All three are stored as given and can be set only inside the class.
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

		public string TaskID { get; private set; }
		public string Action { get; private set; }
		public IEnumerable<ActionParameter> Parameters { get; private set; }
	}
}
