/*
 * Defines the event name strings for task lifecycle changes, and maps an escalation level number
 * to its event name.
 */
namespace SybeTixServer.Common.Services
{
	public static class TaskEvents
	{
		public const string TaskCreated = "TaskCreated";
		public const string TaskCompleted = "TaskCompleted";
		public const string TaskApproved = "TaskApproved";
		public const string TaskRejected = "TaskRejected";
		
		/// <summary>
		/// Escalation events come in ten fixed levels; a level beyond ten has no name here.
		/// </summary>
		public const string TaskReassigned = "TaskReassigned";
		public const string TaskEscalatedToLevel1 = "TaskEscalatedToLevel1";
		public const string TaskEscalatedToLevel2 = "TaskEscalatedToLevel2";
		public const string TaskEscalatedToLevel3 = "TaskEscalatedToLevel3";
		public const string TaskEscalatedToLevel4 = "TaskEscalatedToLevel4";
		public const string TaskEscalatedToLevel5 = "TaskEscalatedToLevel5";
		public const string TaskEscalatedToLevel6 = "TaskEscalatedToLevel6";
		public const string TaskEscalatedToLevel7 = "TaskEscalatedToLevel7";
		public const string TaskEscalatedToLevel8 = "TaskEscalatedToLevel8";
		public const string TaskEscalatedToLevel9 = "TaskEscalatedToLevel9";
		public const string TaskEscalatedToLevel10 = "TaskEscalatedToLevel10";
		
		/// <summary>
		/// Returns the matching level constant for 1 through 10, for example 3 gives
		/// "TaskEscalatedToLevel3"; 0, negative values and anything above 10 give null, so a caller
		/// must check for null before using the result as an event name.
		/// </summary>
		public static string GetEscalationEvent(int levelNumber)
		{
			switch(levelNumber)
			{
			case 1:
				return TaskEscalatedToLevel1;
			
			case 2:
				return TaskEscalatedToLevel2;
			
			case 3:
				return TaskEscalatedToLevel3;
			
			case 4:
				return TaskEscalatedToLevel4;
			
			case 5:
				return TaskEscalatedToLevel5;
			
			case 6:
				return TaskEscalatedToLevel6;
			
			case 7:
				return TaskEscalatedToLevel7;
			
			case 8:
				return TaskEscalatedToLevel8;
			
			case 9:
				return TaskEscalatedToLevel9;
			
			case 10:
				return TaskEscalatedToLevel10;
			
			default:
				return null;
			}
		}
	}
}
