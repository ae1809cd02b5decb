/*
 * Converts operation status values to and from their text names. Two dictionaries are filled once
 * in the constructor: one maps names to statuses and ignores case, and the other maps statuses to
 * names.
 */
using System.Collections.Generic;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Operations
{
	public class OperationStatusConverter : IOperationStatusConverter
	{
		private readonly Dictionary<string, OperationStatus> stringToStatusMap;
		private readonly Dictionary<OperationStatus, string> statusToStringMap;

		/// <summary>
		/// Dictionary.Add throws on a duplicate key, so each name and each status can be mapped
		/// only once.
		/// </summary>
		private void MapStatus(OperationStatus status, string statusString)
		{
			stringToStatusMap.Add(statusString, status);
			statusToStringMap.Add(status, statusString);
		}

		public OperationStatusConverter()
		{
			// Case-insensitive keys make "completed" and "COMPLETED" both resolve to Completed.
			stringToStatusMap = new Dictionary<string, OperationStatus>(System.StringComparer.InvariantCultureIgnoreCase);
			statusToStringMap = new Dictionary<OperationStatus, string>();

			MapStatus(OperationStatus.Pending, "Pending");
			MapStatus(OperationStatus.Completed, "Completed");
			MapStatus(OperationStatus.Denied, "Denied");
			MapStatus(OperationStatus.Failed, "Failed");
			MapStatus(OperationStatus.Canceled, "Canceled");
			MapStatus(OperationStatus.InProgress, "InProgress");
			MapStatus(OperationStatus.Unknown, "Unknown");
		}

		public OperationStatus ConvertFromString(string statusString)
		{
			OperationStatus status;
			// An unrecognised name returns Unknown instead of throwing. A null name still makes
			// TryGetValue throw ArgumentNullException.
			if (!stringToStatusMap.TryGetValue(statusString, out status))
			{
				return OperationStatus.Unknown;
			}
			return status;
		}

		public string ConvertToString(OperationStatus status)
		{
			// The indexer throws KeyNotFoundException for any status not mapped in the
			// constructor, such as an integer cast to the enum.
			string statusString = statusToStringMap[status];
			return statusString;
		}
	}
}
