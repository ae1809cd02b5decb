/*
 * Builds one task from an untyped XML task object and a sequence of operations.
 */
using System.Collections.Generic;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Operations;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Tasks
{
    public interface ITaskBuilder
    {
        ITask CreateTask(object xmlTask, IEnumerable<IOperation> operations);
    }
}
