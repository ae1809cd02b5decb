/*
 * String values for operation type, each equal to its constant's name; unlike OperationFilterType,
 * deprovisioning is named Deprovision and UndoDeprovision here, and copy and rename appear only
 * here.
 */
using System;

namespace SybeTixServer.Workflow
{
	/// <summary>
	/// Defines values for operation type.
	/// </summary>
	public static class OperationTypes
	{
		public const String CopyObject = "CopyObject";
		public const String CreateObject = "CreateObject";
		public const String DeleteObject = "DeleteObject";
		public const String Deprovision = "Deprovision";
		public const String UndoDeprovision = "UndoDeprovision";
		public const String GroupMembershipChange = "GroupMembershipChange";
		public const String ModifyObject = "ModifyObject";
		public const String MoveObject = "MoveObject";
		public const String RenameObject = "RenameObject";
	}
}
