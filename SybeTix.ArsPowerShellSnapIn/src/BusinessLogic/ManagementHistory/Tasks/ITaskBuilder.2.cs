/*
 * Declares building a task from an untyped XML task record, with the available operations passed
 * in alongside it.
 */
using System.Collections.Generic;
using SybeTixServer.XmlObjects;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Operations;
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Tasks
{
    public interface ITaskBuilder
    {
        ITask CreateTask(object xmlTask, IEnumerable<IOperation> operations);
    }
}
