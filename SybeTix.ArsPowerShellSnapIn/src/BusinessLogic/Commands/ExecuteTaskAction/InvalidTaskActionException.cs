/*
 * Exception that keeps the task and the action that could not be applied to it, so a handler can
 * report both along with the message. The three constructors match the standard Exception ones and
 * differ only in the message and inner exception they pass to the base.
 */
using System;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Tasks;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.ExecuteTaskAction
{
	public class InvalidTaskActionException : Exception
	{
		public InvalidTaskActionException(ITask task, TaskAction action) : base()
		{
			this.task = task;
			this.action = action;
		}

		public InvalidTaskActionException(ITask task, TaskAction action, string message)	: base(message)
		{
			this.task = task;
			this.action = action;
		}

		public InvalidTaskActionException(ITask task, TaskAction action, string message, Exception innerException) : base(message, innerException)
		{
			this.task = task;
			this.action = action;
		}

		public ITask Task
		{
			get
			{
				return task;
			}
		}

		public TaskAction Action
		{
			get
			{
				return action;
			}
		}

		/// <summary>
		/// Stored exactly as passed to the constructor, with no check, and exposed read-only
		/// through Task and Action.
		/// </summary>
		private readonly ITask task;
		private readonly TaskAction action; 
	}
}
