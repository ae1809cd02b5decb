/*
 * Converts between OperationType values and the server's operation type names in both directions,
 * with case-insensitive parsing that falls back to Unknown. The names differ from the enum members
 * for several types, for example Copy maps to "CopyObject". Both maps are filled pair by pair in
 * the constructor.
 */
using System;
using System.Collections.Generic;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Operations
{
    public class OperationTypeConverter : IOperationTypeConverter
    {
        private readonly Dictionary<string, OperationType> stringToTypeMap;
        private readonly Dictionary<OperationType, string> typeToStringMap;
        
        /// <summary>
        /// Dictionary.Add throws on a repeated name (ignoring case) or a repeated type, keeping the
        /// maps one-to-one.
        /// </summary>
        private void MapType(OperationType type, string typeString)
        {
            stringToTypeMap.Add(typeString, type);
            typeToStringMap.Add(type, typeString);
        }
        
        public OperationTypeConverter()
        {
            stringToTypeMap = new Dictionary<string, OperationType>(StringComparer.InvariantCultureIgnoreCase);
            typeToStringMap = new Dictionary<OperationType, string>();
            MapType(OperationType.Copy, "CopyObject");
            MapType(OperationType.Create, "CreateObject");
            MapType(OperationType.Delete, "DeleteObject");
            MapType(OperationType.Deprovision, "Deprovision");
            MapType(OperationType.GroupMembershipChange, "GroupMembershipChange");
            MapType(OperationType.Modify, "ModifyObject");
            MapType(OperationType.Move, "MoveObject");
            MapType(OperationType.Rename, "RenameObject");
            MapType(OperationType.UndoDeprovision, "UndoDeprovision");
            MapType(OperationType.Undelete, "UnDeleteObject");
            MapType(OperationType.Unknown, "Unknown");
        }

        /// <summary>
        /// The name must not be null, because TryGetValue throws ArgumentNullException on a null
        /// key. For example, "undeleteobject" gives Undelete, but "Undelete" and "Copy" give
        /// Unknown, since the keys are "UnDeleteObject" and "CopyObject".
        /// </summary>
        public OperationType ConvertFromString(string typeString)
        {
            OperationType operation;
            if (!stringToTypeMap.TryGetValue(typeString, out operation))
            {
                return OperationType.Unknown;
            }
            return operation;
        }

        public string ConvertToString(OperationType type)
        {
            // A type with no mapping throws KeyNotFoundException.
            return typeToStringMap[type];
        }
    }
}
