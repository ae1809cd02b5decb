/*
 * Raised for a task ID that the lookup could not resolve. It stores the ID so the error handler
 * can put it in the message and pass it with the error. Each constructor mirrors a standard
 * Exception overload and also stores the ID.
 */
using System;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.ExecuteTaskAction
{
    public class TaskNotFoundException : Exception
    {
        private readonly string taskID;

        public TaskNotFoundException(string taskID)
        {
            this.taskID = taskID;
        }

        public TaskNotFoundException(string taskID, string message) : base(message)
        {
            this.taskID = taskID;
        }

        public TaskNotFoundException(string taskID, string message, Exception innerException) : base(message, innerException)
        {
            this.taskID = taskID;
        }

        public string TaskID
        {
            get { return taskID; }
        }
    }
}
