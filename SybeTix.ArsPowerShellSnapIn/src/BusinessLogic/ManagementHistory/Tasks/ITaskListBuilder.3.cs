/*
 * Builds tasks from an array of untyped XML tasks together with the array of server XML
 * operations.
 */
using System.Collections.Generic;
using SybeTixServer.XmlObjects;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Operations;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Tasks
{
    public interface ITaskListBuilder
    {
        IEnumerable<ITask> CreateTaskList(object[] xmlTasks, XmlOperation[] xmlOperations);
    }
}
