/*
 * Turns task action failures into host errors. A missing task and a refused action each get a
 * string-table message formatted with the task ID, and every other exception is rethrown. For a
 * refused approve or reject, the message depends on the task's type and status, so a repeat
 * decision on a completed approval says whether it was already approved or already rejected.
 * Refusals with no matching message are rethrown instead of written.
 */
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.ExecuteTaskAction;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Tasks;
using System;
using SybeTix.ArsPowerShellSnapIn.Powershell.Environment;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.ErrorHandlers
{
    internal class TaskActionErrorHandler : IErrorHandler
    {
        private readonly IHostServices hostServices;

        public TaskActionErrorHandler(IHostServices hostServices)
        {
            this.hostServices = hostServices;
        }

        #region IErrorHandler Members

        void IErrorHandler.HandleException(Exception e)
        {
            if (e is TaskNotFoundException)
            {
                HandleTaskNotFound(e as TaskNotFoundException);
            }
            else if (e is InvalidTaskActionException)
            {
                HandleInvalidTaskAction(e as InvalidTaskActionException);
            }
            else
            {
                throw e;
            }
        }

        #endregion

        private void HandleTaskNotFound(TaskNotFoundException e)
        {
            // The task ID fills the message placeholder and is also passed to the host with the
            // error.
            hostServices.WriteError(e, string.Format(StringTable.E_TASK_NOT_FOUND, e.TaskID), e.TaskID);
        }

        private void HandleInvalidTaskAction(InvalidTaskActionException e)
        {
            string msg;

            // The message is chosen by nested switches: first on the action, then on the task
            // type, then on the status.
            switch (e.Action)
            {
                case TaskAction.Approve:
                case TaskAction.Reject:
                    switch (e.Task.Type)
                    {
                        case TaskType.Approval:
                            switch (e.Task.Status)
                            {
                                // Example: an approval task with status CompletedApproved gets the
                                // already-approved message. This holds for both Approve and
                                // Reject, because only the status decides which message is used.
                                case TaskStatus.CompletedApproved:
                                    msg = string.Format(StringTable.E_APPROVAL_TASK_ALREADY_APROVED, e.Task.ID);
                                    break;
                                case TaskStatus.CompletedRejected:
                                    msg = string.Format(StringTable.E_APPROVAL_TASK_ALREADY_REJECTED, e.Task.ID);
                                    break;

                                // Any other status of an approval task, including Pending, has no
                                // message, so the exception is rethrown.
                                default:
                                    throw e;
                            }
                            break;

                        // A task of any type other than approval gets the message saying that the
                        // task cannot be approved or rejected.
                        default:
                            msg = string.Format(StringTable.E_INVALID_TASK_FOR_APPROVE_REJECT, e.Task.ID);
                            break;
                    }
                    break;

                // Actions other than Approve and Reject have no message here and are rethrown.
                default:
                    throw e;
            }

            // This line is reached only after one of the cases above has set msg; every other path
            // has already rethrown.
            hostServices.WriteError(e, msg, e.Task.ID);
        }
    }
}
