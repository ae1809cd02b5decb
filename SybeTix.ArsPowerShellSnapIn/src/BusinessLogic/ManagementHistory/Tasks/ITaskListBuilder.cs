using SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Operations;
using SybeTixServer.XmlObjects;
using System.Collections.Generic;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Tasks
{
    /// <summary>
    ///     Interface to build task lists.
    /// </summary>
    public interface ITaskListBuilder
    {
        /// <summary>
        ///     Creates a task list object from its XML representation.
        /// </summary>
        /// <param name="xmlTasks">The XML representation of the task list.</param>
        /// <param name="xmlOperations">The XML representation of the corresponding operations list.</param>
        /// <returns>The task list object.</returns>
        IEnumerable<ITask> CreateTaskList(object[] xmlTasks, XmlOperation[] xmlOperations);
    }

    /// <summary>
    ///     Builder for task lists.
    /// </summary>
    public class TaskListBuilder : ITaskListBuilder
    {
        private readonly IOperationListBuilder operationListBuilder;
        private readonly ITaskBuilder taskBuilder;

        /// <summary>
        ///     Initializes the task list builder object.
        /// </summary>
        /// <param name="operationListBuilder">Builder to create operation lists as necessary.</param>
        /// <param name="taskBuilder">Builder to create individual task objects.</param>
        public TaskListBuilder(IOperationListBuilder operationListBuilder, ITaskBuilder taskBuilder)
        {
            this.operationListBuilder = operationListBuilder;
            this.taskBuilder = taskBuilder;
        }

        /// <summary>
        ///     Creates a task list object from its XML representation.
        /// </summary>
        /// <param name="xmlTasks">The XML representation of the task list.</param>
        /// <param name="xmlOperations">The XML representation of the corresponding operations list.</param>
        /// <returns>The task list object.</returns>
        public IEnumerable<ITask> CreateTaskList(object[] xmlTasks, XmlOperation[] xmlOperations)
        {
            // A null xmlTasks array yields an empty list, and in that case the operation list is
            // never built.
            var taskList = new List<ITask>();

            if (xmlTasks != null)
            {
                // Built once and shared by every task, so each builder call searches the same
                // operations.
                IEnumerable<IOperation> operationList = operationListBuilder.CreateOperationList(xmlOperations);

                // One entry per XML element, in input order. Whatever the task builder returns is
                // added as is.
                foreach (object task in xmlTasks)
                    taskList.Add(taskBuilder.CreateTask(task, operationList));
            }

            return taskList;
        }
    }
}
