/*
 * Converts between OperationStatus values and their string names in both directions. Both
 * dictionaries are filled by one call per pair in the constructor. Parsing ignores case and falls
 * back to Unknown for null or unrecognized text.
 */
using System;
using System.Collections.Generic;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Operations
{
    public class OperationStatusConverter : IOperationStatusConverter
    {
        private readonly Dictionary<string, OperationStatus> stringToStatusMap;
        private readonly Dictionary<OperationStatus, string> statusToStringMap;
        
        /// <summary>
        /// Dictionary.Add throws on a repeated string (compared ignoring case) or a repeated
        /// status, so the two maps stay one-to-one.
        /// </summary>
        private void MapStatus(OperationStatus status, string statusString)
        {
            stringToStatusMap.Add(statusString, status);
            statusToStringMap.Add(status, statusString);
        }
        
        public OperationStatusConverter()
        {
            // Case-insensitive keys: "completed" and "COMPLETED" both give Completed.
            stringToStatusMap = new Dictionary<string, OperationStatus>(StringComparer.InvariantCultureIgnoreCase);
            statusToStringMap = new Dictionary<OperationStatus, string>();
            MapStatus(OperationStatus.Pending, "Pending");
            MapStatus(OperationStatus.Completed, "Completed");
            MapStatus(OperationStatus.Denied, "Denied");
            MapStatus(OperationStatus.Failed, "Failed");
            MapStatus(OperationStatus.Canceled, "Canceled");
            MapStatus(OperationStatus.InProgress,"InProgress");
            MapStatus(OperationStatus.Unknown, "Unknown");
        }
        
        public OperationStatus ConvertFromString(string statusString)
        {
            // Checked first because TryGetValue would throw ArgumentNullException on a null key.
            if (statusString == null)
            {
                return OperationStatus.Unknown;
            }
            OperationStatus status;
            if (!stringToStatusMap.TryGetValue(statusString, out status))
            {
                // Unrecognized text such as "Done" maps to Unknown rather than throwing.
                return OperationStatus.Unknown;
            }
            return status;
            
        }
        
        public string ConvertToString(OperationStatus status)
        {
            // A status value with no mapping, such as an integer cast to the enum, throws
            // KeyNotFoundException.
            return statusToStringMap[status];
        }
    }
}
