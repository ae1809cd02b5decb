using System;
using System.Collections.Generic;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Tasks
{
    /// <summary>
    ///     Interface to convert task status entries.
    /// </summary>
    public interface ITaskStatusConverter
    {
        /// <summary>
        ///     Converts a string representation of a task status entry to the corresponding enumerator constant.
        /// </summary>
        /// <param name="status">String representation of task status.</param>
        /// <returns>The corresponding value of the TaskStatus enumerator, or TaskStatus.Unknown on error.</returns>
        TaskStatus ConvertFromString(String status);

        /// <summary>
        ///     Converts a task status entry to its string representation.
        /// </summary>
        /// <param name="status">A value of the TaskStatus enumerator.</param>
        /// <returns>A string representation of the TaskStatus entry.</returns>
        String ConvertToString(TaskStatus status);
    }

    /// <summary>
    ///     Converter for task status.
    /// </summary>
    public class TaskStatusConverter : ITaskStatusConverter
    {
        /// <summary>
        ///     Creates a TaskStatusConverter object.
        /// </summary>
        public TaskStatusConverter()
        {
            // Parsing ignores case, so "active" and "ACTIVE" both give Pending. The reverse map
            // returns the exact spelling registered below.
            stringToStatusMap = new Dictionary<string, TaskStatus>(StringComparer.InvariantCultureIgnoreCase);
            statusToStringMap = new Dictionary<TaskStatus, String>();

            // The stored text for Pending is "Active". TaskBuilder reads completion data for every
            // status other than Pending.
            MapStatus(TaskStatus.Pending, @"Active");
            MapStatus(TaskStatus.CompletedApproved, @"Completed-Approved");
            MapStatus(TaskStatus.CompletedRejected, @"Completed-Rejected");
            MapStatus(TaskStatus.Completed, @"Completed");
            MapStatus(TaskStatus.Canceled, @"Canceled");
            MapStatus(TaskStatus.Reviewed, @"Reviewed");

            // Unknown is registered too, so that ConvertToString can return a string for it.
            MapStatus(TaskStatus.Unknown, @"Unknown");
        }

        /// <summary>
        ///     Converts a string representation of a task status entry to the corresponding enumerator constant.
        /// </summary>
        /// <param name="statusString">String representation of task status.</param>
        /// <returns>The corresponding value of the TaskStatus enumerator, or TaskStatus.Unknown on error.</returns>
        TaskStatus ITaskStatusConverter.ConvertFromString(String statusString)
        {
            TaskStatus value;
            // Any string not registered above maps to Unknown instead of throwing.
            if (!stringToStatusMap.TryGetValue(statusString, out value))
                return TaskStatus.Unknown;

            return value;
        }

        /// <summary>
        ///     Converts a task status entry to its string representation.
        /// </summary>
        /// <param name="status">A value of the TaskStatus enumerator.</param>
        /// <returns>A string representation of the TaskStatus entry.</returns>
        String ITaskStatusConverter.ConvertToString(TaskStatus status)
        {
            // Only statuses registered in the constructor can be converted; any other value throws
            // KeyNotFoundException.
            return statusToStringMap[status];
        }

        private void MapStatus(TaskStatus status, String statusString)
        {
            // Each status and each string may be registered only once. Dictionary.Add throws
            // ArgumentException on a duplicate, which would fail the constructor.
            stringToStatusMap.Add(statusString, status);
            statusToStringMap.Add(status, statusString);
        }

        private readonly Dictionary<string, TaskStatus> stringToStatusMap;
        private readonly Dictionary<TaskStatus, string> statusToStringMap;
    }
}
