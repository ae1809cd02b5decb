/*
 * Raised when an action is not allowed for a task in its current type and status. It carries the
 * task and the requested action, so an error handler can pick a specific message. Each constructor
 * mirrors a standard Exception overload and also stores the task and action.
 */
using System;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Tasks;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.ExecuteTaskAction
{
    public class InvalidTaskActionException : Exception
    {
        private readonly ITask task;
        private readonly TaskAction action;

        public InvalidTaskActionException(ITask task, TaskAction action)
        {
            this.task = task;
            this.action = action;
        }

        public InvalidTaskActionException(ITask task, TaskAction action, string message)
            : base(message)
        {
            this.task = task;
            this.action = action;
        }

        public InvalidTaskActionException(ITask task, TaskAction action, string message, Exception innerException) : base(message, innerException)
        {
            this.task = task;
            this.action = action;
        }

        /// <summary>
        /// Holds the task as it was when the check failed; its Type and Status are what the error
        /// handler uses to explain why the action was refused.
        /// </summary>
        public ITask Task
        {
            get { return task; }
        }
        
        public TaskAction Action
        {
            get { return action; }
        }
    }
}
