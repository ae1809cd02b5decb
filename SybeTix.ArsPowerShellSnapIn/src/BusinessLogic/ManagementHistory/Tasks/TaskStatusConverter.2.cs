/*
 * Converts between TaskStatus values and their text names using two dictionaries filled in step by
 * step. Text lookup ignores case and falls back to Unknown, while the reverse lookup needs a
 * mapped status.
 */
using System;
using System.Collections.Generic;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Tasks
{
  public class TaskStatusConverter : ITaskStatusConverter
  {
    private readonly IDictionary<string,TaskStatus> stringToStatusMap;
    private readonly IDictionary<TaskStatus, string> statusToStringMap;

    /// <summary>
    /// Adds both directions at once, so the two maps stay in step. Dictionary.Add throws on a
    /// duplicate, so each status and each string may be mapped only once.
    /// </summary>
    private void MapStatus(TaskStatus status, string statusString)
    {
      stringToStatusMap.Add(statusString, status);
      statusToStringMap.Add(status, statusString);
    }

    public TaskStatusConverter()
    {
      // Case-insensitive keys make "completed-approved" and "Completed-Approved" both map to
      // CompletedApproved.
      stringToStatusMap = new Dictionary<string, TaskStatus>(StringComparer.InvariantCultureIgnoreCase);
      statusToStringMap = new Dictionary<TaskStatus, string>();

      MapStatus(TaskStatus.Pending, "Active");
      MapStatus(TaskStatus.CompletedApproved, "Completed-Approved");
      MapStatus(TaskStatus.CompletedRejected, "Completed-Rejected");
      MapStatus(TaskStatus.Completed, "Completed");
      MapStatus(TaskStatus.Canceled, "Canceled");
      MapStatus(TaskStatus.Unknown, "Unknown");
    }

    TaskStatus ITaskStatusConverter.ConvertFromString(string statusString)
    {
      // Checked first because TryGetValue throws ArgumentNullException on a null key; null, like
      // an unmatched string, maps to Unknown.
      if (statusString == null)
      {
        return TaskStatus.Unknown;
      }

      TaskStatus status;

      if (!stringToStatusMap.TryGetValue(statusString, out status))
      {
        return TaskStatus.Unknown;
      }

      return status;
    }

    string ITaskStatusConverter.ConvertToString(TaskStatus status)
    {
      // A status not added in the constructor throws KeyNotFoundException here.
      return statusToStringMap[status];
    }
  }
}
