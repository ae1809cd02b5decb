/*
 * Declares building tasks from untyped XML task records together with an array of XmlOperation
 * records.
 */
using System.Collections.Generic;
using SybeTixServer.XmlObjects;
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Tasks
{
    public interface ITaskListBuilder
    {
        IEnumerable<ITask> CreateTaskList(object[] xmlTasks, XmlOperation[] xmlOperations);
    }
}
