/*
 * Translates between operation types and their text names through a case-insensitive name-to-type
 * map and a reverse type-to-name map, both filled in the constructor. Unknown names fall back to
 * Unknown.
 */
using System.Collections.Generic;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Operations
{
	public class OperationTypeConverter : IOperationTypeConverter
	{
		private readonly Dictionary<string, OperationType> stringToTypeMap;
		private readonly Dictionary<OperationType, string> typeToStringMap;

		/// <summary>
		/// Adds the pair to both maps. A repeated name or type makes Dictionary.Add throw, so the
		/// constructor would fail.
		/// </summary>
		private void MapType(OperationType type, string typeString)
		{
			stringToTypeMap.Add(typeString, type);
			typeToStringMap.Add(type, typeString);
		}

		public OperationTypeConverter()
		{
			stringToTypeMap = new Dictionary<string, OperationType>(System.StringComparer.InvariantCultureIgnoreCase);
			typeToStringMap = new Dictionary<OperationType, string>();

			// Several names differ from their enum member. For example, ConvertFromString("Copy")
			// gives Unknown, while "copyobject" gives Copy.
			MapType(OperationType.Copy, "CopyObject");
			MapType(OperationType.Create, "CreateObject");
			MapType(OperationType.Delete, "DeleteObject");
			MapType(OperationType.Deprovision, "Deprovision");
			MapType(OperationType.GroupMembershipChange, "GroupMembershipChange");
			MapType(OperationType.InitiateReview, "InitiateReview");
			MapType(OperationType.Modify, "ModifyObject");
			MapType(OperationType.Move, "MoveObject");
			MapType(OperationType.Rename, "RenameObject");
			MapType(OperationType.UndoDeprovision, "UndoDeprovision");
			MapType(OperationType.Unknown, "Unknown");
		}

		public OperationType ConvertFromString(string typeString)
		{
			OperationType type;
			// A missing name gives Unknown rather than an exception. A null name throws
			// ArgumentNullException from TryGetValue.
			if (!stringToTypeMap.TryGetValue(typeString, out type))
			{
				return OperationType.Unknown;
			}
			return type;
		}

		public string ConvertToString(OperationType type)
		{
			// A type outside the mapped set throws KeyNotFoundException instead of returning a
			// default name.
			string typeString = typeToStringMap[type];
			return typeString;
		}
	}
}
