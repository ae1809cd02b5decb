/*
 * Maps a TaskAction to the fixed text used for it; only Approve and Reject have entries.
 */
using System.Collections.Generic;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Tasks
{
  internal class TaskActionConverter : ITaskActionConverter
  {
    private readonly IDictionary<TaskAction, string> actionMap;

    public TaskActionConverter()
    {
      actionMap = new Dictionary<TaskAction, string>
      {
        { TaskAction.Approve, "Approve" },
        { TaskAction.Reject, "Reject" }
      };
    }

    string ITaskActionConverter.ConvertToString(TaskAction action)
    {
      // Any other action throws KeyNotFoundException from the dictionary indexer.
      return actionMap[action];
    }
  }
}
