/*
 * Gives the text name for a task type from a fixed map of four entries: Approval, ScheduledLink,
 * Workflow and Notification.
 */
using System.Collections.Generic;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Tasks
{
  internal class TaskTypeConverter : ITaskTypeConverter
  {
    private readonly IDictionary<TaskType, string> typeToStringMap;

    public TaskTypeConverter()
    {
      typeToStringMap = new Dictionary<TaskType, string>();

      MapType(TaskType.Approval, "ApprovalTask");
      MapType(TaskType.ScheduledLink, "ScheduledLinkTask");
      MapType(TaskType.Workflow, "WorkflowTask");
      MapType(TaskType.Notification, "NotificationTask");
    }

    private void MapType(TaskType type, string statusString)
    {
      typeToStringMap.Add(type, statusString);
    }

    public string ConvertToString(TaskType type)
    {
      // Types not mapped in the constructor, such as Unknown, ScheduledLink's neighbours Unknown
      // and GroupMembershipReview, throw KeyNotFoundException.
      return typeToStringMap[type];
    }
  }
}
