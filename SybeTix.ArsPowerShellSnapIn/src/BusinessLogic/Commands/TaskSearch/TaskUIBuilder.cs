/*
 * Creates the presentation object for a task, choosing the UI class from the task's type.
 */
using System;
using System.Collections.Generic;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Tasks;
using SybeTix.ArsPowerShellSnapIn.UI;


namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.TaskSearch
{
    public class TaskUIBuilder : ITaskUIBuilder
    {
        private readonly IServiceLocator serviceLocator;
        private readonly Dictionary<TaskType, Type> typeMap;
        
        public TaskUIBuilder(IServiceLocator serviceLocator)
        {
            this.serviceLocator = serviceLocator;

            // Each task type maps to one UI class. A type that is missing from this map makes the
            // indexer in CreateTaskUI throw KeyNotFoundException.
            typeMap = new Dictionary<TaskType, Type>
                {
                    { TaskType.Unknown, typeof(TaskUI) },
                    { TaskType.Approval, typeof(ApprovalTaskUI) },
                    { TaskType.ScheduledLink, typeof(ScheduledLinkTaskUI) },
                    { TaskType.Workflow, typeof(WorkflowInstanceUI) },
                };
        }

        public TaskUI CreateTaskUI(ITask task)
        {
            Type type = typeMap[task.Type];
            // Reflection looks for a public constructor that takes a single ITask, so every mapped
            // class needs one; if it is missing, GetConstructor returns null.
            var ctor = type.GetConstructor(new[] { typeof(ITask) });
            object resultObject = ctor.Invoke(new object[] { task });

            // The new object is built up by the service locator to fill its dependencies, then
            // cast with as, so a result that is not a TaskUI comes back as null.
            return serviceLocator.BuildUp(type, resultObject) as TaskUI;
        }
    }
}
