/*
 * Builds the task list for a history query. It first converts the XML operations once, then hands
 * each raw task, together with that shared operation list, to the task builder, keeping the input
 * order.
 */
using System.Collections.Generic;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Operations;
using SybeTixServer.XmlObjects;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Tasks
{
  public class TaskListBuilder : ITaskListBuilder
  {
    private readonly IOperationListBuilder operationListBuilder;
    private readonly ITaskBuilder taskBuilder;

    public TaskListBuilder(
      IOperationListBuilder operationListBuilder,
      ITaskBuilder taskBuilder)
    {
      this.operationListBuilder = operationListBuilder;
      this.taskBuilder = taskBuilder;
    }

    public IEnumerable<ITask> CreateTaskList(object[] xmlTasks, XmlOperation[] xmlOperations)
    {
      List<ITask> tasks = new List<ITask>();

      // A null task array yields an empty list, and in that case the operations are never
      // converted.
      if (xmlTasks != null)
      {
        // Built once and passed to every task, so each task searches the same operation list for
        // its GUID.
        IEnumerable<IOperation> operations = operationListBuilder.CreateOperationList(xmlOperations);

        foreach (object task in xmlTasks)
        {
          tasks.Add(taskBuilder.CreateTask(task, operations));
        }
      }

      return tasks;
    }
  }
}
