using SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Operations;
using SybeTix.ArsPowerShellSnapIn.Data;
using SybeTixServer.XmlObjects;
using System;
using System.Collections.Generic;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Tasks
{
    /// <summary>
    ///     Interface of task builder.
    /// </summary>
    public interface ITaskBuilder
    {
        /// <summary>
        ///     Creates task object from its XML representation.
        /// </summary>
        /// <param name="xmlTask">
        ///     The XML representation of the task.
        ///     This could be any object, that corresponds to any particular variation of task XML representation.
        /// </param>
        /// <param name="operations">
        ///     Currently available list of operations.
        ///     The task builder will search this list, in order to reference any related operations in the newly created task object.
        /// </param>
        /// <returns>
        ///     The task object,
        ///     or <code>null</code> if it could not be built.
        /// </returns>
        ITask CreateTask(Object xmlTask, IEnumerable<IOperation> operations);
    }

    /// <summary>
    ///     Builder to create task objects.
    /// </summary>
    public class TaskBuilder : ITaskBuilder
    {
        private readonly IObjectInformationBuilder objectInformationBuilder;
        private readonly IObjectInformationListBuilder objectInformationListBuilder;
        private readonly ITaskStatusConverter taskStatusConverter;

        /// <summary>
        ///     Initializes the task builder.
        /// </summary>
        /// <param name="objectInformationBuilder">An IObjectInformationBuilder instance to build single object information objects.</param>
        /// <param name="objectInformationListBuilder">An IObjectInformationListBuilder instance to build lists of object information objects.</param>
        /// <param name="taskStatusConverter">A converter instance to convert strings to task status entries.</param>
        public TaskBuilder(IObjectInformationBuilder objectInformationBuilder, IObjectInformationListBuilder objectInformationListBuilder, ITaskStatusConverter taskStatusConverter)
        {
            this.objectInformationBuilder = objectInformationBuilder;
            this.objectInformationListBuilder = objectInformationListBuilder;
            this.taskStatusConverter = taskStatusConverter;

            // The map is filled here and not in a field initializer because CreateApprovalTask is
            // an instance method, which an initializer cannot reference. Keys are exact runtime
            // types, so a subclass of a listed type does not match.
            delegateMap = new Dictionary<Type, CreationDelegate> {
                {typeof (XmlApprovalTask), CreateApprovalTask},
                {typeof (XmlScheduledLinkTask), CreateScheduledLinkTask},
                {typeof (XmlGroupMembershipReviewTask), CreateGroupMembershipReviewTask}
            };
        }

        /// <summary>
        ///     Creates task object from its XML representation.
        /// </summary>
        /// <param name="xmlTask">
        ///     The XML representation of the task.
        ///     This could be any object, that corresponds to any particular variation of task XML representation.
        /// </param>
        /// <param name="operations">
        ///     Currently available list of operations.
        ///     The task builder will search this list, in order to reference any related operations in the newly created task object.
        /// </param>
        /// <returns>
        ///     The task object,
        ///     or <code>null</code> if it could not be built.
        /// </returns>
        public ITask CreateTask(Object xmlTask, IEnumerable<IOperation> operations)
        {
            CreationDelegate fnCreate;
            // Any type not in the map falls back to a task of type Unknown. For a non-null xmlTask
            // this method therefore never returns null.
            if (!delegateMap.TryGetValue(xmlTask.GetType(), out fnCreate))
                fnCreate = CreateUnknownTask;

            return fnCreate(xmlTask, operations);
        }

        /// <summary>
        /// Builds a full task only for approval XML. The GUID strings must be in a format the Guid
        /// constructor accepts. Time strings are parsed with the current culture and kept in local
        /// time.
        /// </summary>
        private ITask CreateApprovalTask(Object xmlTask, IEnumerable<IOperation> operations)
        {
            var xml = (XmlApprovalTask) xmlTask;

            var task = new Task {
                ID = xml.ID,
                Guid = new Guid(xml.Guid),
                Type = TaskType.Approval,
                Status = taskStatusConverter.ConvertFromString(xml.Status),
                Created = DateTime.Parse(xml.CreationTime).ToLocalTime(),
                LastChanged = DateTime.Parse(xml.ModificationTime).ToLocalTime(),
                CompletionReason = xml.CompletionReason,
                ApprovalRuleGuid = new Guid(xml.RuleGuid),
                Approvers = objectInformationListBuilder.CreateObjectInformationList(xml.Approvers)
            };

            // Completion fields are read for every status other than Pending. That includes
            // Unknown, which comes from an unrecognized status string, so CompletionTime must then
            // parse as a date.
            if (task.Status != TaskStatus.Pending)
            {
                task.Completed = DateTime.Parse(xml.CompletionTime).ToLocalTime();
                task.CompletedBy = objectInformationBuilder.CreatePrincipalInformation(xml.CompletedBy);
            }

            // Links the operation whose Guid matches. If several match, the last one wins; if none
            // match, Operation stays unset.
            var xmlOperationGuid = new Guid(xml.OperationGuid);
            foreach (IOperation operation in operations)
                if (operation.Guid == xmlOperationGuid)
                    task.Operation = operation;

            return task;
        }

        /// <summary>
        /// Only the type is filled in; ID, Guid, times and the other fields keep their defaults.
        /// </summary>
        private static ITask CreateGroupMembershipReviewTask(Object xmlTask, IEnumerable<IOperation> operations)
        {
            var task = new Task {Type = TaskType.GroupMembershipReview};
            return task;
        }

        private static ITask CreateScheduledLinkTask(Object xmlTask, IEnumerable<IOperation> operations)
        {
            var task = new Task {Type = TaskType.ScheduledLink};
            return task;
        }

        /// <summary>
        /// Fallback for unmapped XML types; both arguments are ignored.
        /// </summary>
        private static ITask CreateUnknownTask(Object xmlTask, IEnumerable<IOperation> operations)
        {
            var task = new Task {Type = TaskType.Unknown};
            return task;
        }

        /// <summary>
        /// One signature shared by all creation methods so that they can be stored in delegateMap.
        /// </summary>
        private delegate ITask CreationDelegate(Object xmlTask, IEnumerable<IOperation> operations);

        private readonly Dictionary<Type, CreationDelegate> delegateMap;
    }
}
