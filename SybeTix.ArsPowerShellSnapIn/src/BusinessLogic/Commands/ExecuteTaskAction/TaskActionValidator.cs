/*
 * Allows an action only when the task's type, the task's status and the action together match a
 * listed combination; any other combination throws InvalidTaskActionException.
 */
using System.Linq;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Tasks;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.ExecuteTaskAction
{
    internal class TaskActionValidator : ITaskActionValidator
    {
        #region ITaskActionValidator Members

        void ITaskActionValidator.Validate(ITask task, TaskAction action)
        {
            // Only pending approval tasks may be approved or rejected, and a new permitted action
            // needs a new row here. For example, Approve on an approval task whose status is
            // CompletedApproved matches no row and is refused.
            var validCombinations = new[] { 
                new { Type = TaskType.Approval, Status = TaskStatus.Pending, Action = TaskAction.Approve },
                new { Type = TaskType.Approval, Status = TaskStatus.Pending, Action = TaskAction.Reject }
            };

            if (!validCombinations.Any(
                x => x.Type == task.Type &&
                     x.Status == task.Status &&
                     x.Action == action))
            {
                throw new InvalidTaskActionException(task, action);
            }
        }

        #endregion
    }
}
