/*
 * Wraps management-history tasks as read-only views whose properties read through to the
 * underlying ITask. A view is constructed first, and Initialize then supplies the builders. Only
 * after that can KnownTaskUI.Operation and WorkflowInstanceUI.Workflow turn task data into further
 * output objects. KnownTaskUI adds the fields common to known tasks, and each subclass adds fields
 * for its kind of task.
 */
using Microsoft.Practices.Unity;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.OperationSearch;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Tasks;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services;

namespace SybeTix.ArsPowerShellSnapIn.UI
{
    public class TaskUI
    {
        private readonly ITask task;

        public TaskUI(ITask task)
        {
            this.task = task;
        }

        /// <summary>
        /// Marked for Unity method injection, so it runs when the object is built up through the
        /// container. Until it runs, both builder properties are null.
        /// </summary>
        [InjectionMethod]
        public void Initialize(
            IOperationUIBuilder operationBuilder,
            IOutputObjectBuilder objectBuilder
        )
        {
            OperationUIBuilder = operationBuilder;
            ObjectBuilder = objectBuilder;
        }

        internal ITask Task { get { return task; } }

        protected IOperationUIBuilder OperationUIBuilder { get; private set; }

        protected IOutputObjectBuilder ObjectBuilder { get; private set; }

        public string ID { get { return task.ID; } }

        public TaskType Type { get { return task.Type; } }
    }

    public class KnownTaskUI : TaskUI
    {
        /// <summary>
        /// Internal constructor, so only code in this assembly can create a KnownTaskUI directly.
        /// </summary>
        internal KnownTaskUI(ITask task)
            : base(task)
        {
        }

        public System.Guid TaskGuid { get { return Task.Guid; } }

        public TaskStatus Status { get { return Task.Status; } }

        public System.DateTime Created { get { return Task.Created; } }

        public System.DateTime LastChanged { get { return Task.LastChanged; } }

        public System.DateTime? Completed { get { return Task.Completed; } }

        /// <summary>
        /// Builds a new OperationUI from the task's operation on every access, through the builder
        /// supplied to Initialize.
        /// </summary>
        public OperationUI Operation { get { return OperationUIBuilder.CreateOperationUI(Task.Operation); } }
    }

    public class ApprovalTaskUI : KnownTaskUI
    {
        public ApprovalTaskUI(ITask task)
            : base(task)
        {
        }

        public System.Collections.Generic.IEnumerable<IObjectInformation> Approvers { get { return Task.Approvers; } }

        public IPrincipalInformation CompletedBy { get { return Task.CompletedBy; } }

        public string CompletionReason { get { return Task.CompletionReason; } }

    }

    public class GroupMembershipReviewTaskUI : KnownTaskUI
    {
        public GroupMembershipReviewTaskUI(ITask task)
            : base(task)
        {
        }
    }

    public class ScheduledLinkTaskUI : KnownTaskUI
    {
        public ScheduledLinkTaskUI(ITask task)
            : base(task)
        {
        }
    }

    public class WorkflowInstanceUI : KnownTaskUI
    {
        public WorkflowInstanceUI(ITask task)
            : base(task)
        {
        }

        public string WorkflowInstanceID { get { return Task.WorkflowInstanceID; } }

        public string CurrentActivity { get { return Task.CurrentActivity; } }

        public WorkflowDefinitionObject Workflow
        {
            get
            {
                // The builder resolves the workflow from its Guid. The as cast yields null when
                // the built object is not a WorkflowDefinitionObject.
                return ObjectBuilder.Build(Task.Workflow.Guid) as WorkflowDefinitionObject;
            }
        }

        public string InstanceData { get { return Task.WorkflowInstanceData; } }
    }
}
