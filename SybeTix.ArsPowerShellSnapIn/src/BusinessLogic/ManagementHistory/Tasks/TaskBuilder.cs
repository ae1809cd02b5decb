/*
 * Turns one deserialized XML task object into an ITask. CreateTask picks a creation method by the
 * object's exact runtime type and falls back to an Unknown task. The approval and workflow
 * creators convert status, timestamps, approvers and workflow definitions through the injected
 * converters and builders. They then link the task to its operation by matching OperationGuid
 * against the operation list that the caller supplies.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Operations;
using SybeTixServer.XmlObjects;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Tasks
{
  public class TaskBuilder : ITaskBuilder
  {
    /// <summary>
    /// Every creator shares this shape, so they can all be stored in one map; the operations
    /// argument is ignored by the placeholder creators.
    /// </summary>
    private delegate ITask CreationDelegate(object xmlTask, IEnumerable<IOperation> operations);

    private readonly IObjectInformationBuilder objectInformationBuilder;
    private readonly IObjectInformationListBuilder objectInformationListBuilder;
    private readonly ITaskStatusConverter taskStatusConverter;
    private readonly IWorkflowDefinitionBuilder workflowDefinitionBuilder;

    /// <summary>
    /// Keys are compared by exact type, so a subclass of one of these XML types would not match and
    /// would end up as an Unknown task.
    /// </summary>
    private readonly IDictionary<Type, CreationDelegate> delegateMap;

    public TaskBuilder(
        IObjectInformationBuilder objectInformationBuilder,
      IObjectInformationListBuilder objectInformationListBuilder,
      ITaskStatusConverter taskStatusConverter,
      IWorkflowDefinitionBuilder workflowDefinitionBuilder)
    {
      this.objectInformationBuilder = objectInformationBuilder;
      this.objectInformationListBuilder = objectInformationListBuilder;
      this.taskStatusConverter = taskStatusConverter;
      this.workflowDefinitionBuilder = workflowDefinitionBuilder;

      delegateMap = new Dictionary<Type, CreationDelegate>
      {
        { typeof (XmlApprovalTask), CreateApprovalTask },
        { typeof (XmlScheduledLinkTask), CreateScheduledLinkTask },
        { typeof (XmlWorkflowTask), CreateWorkflowTask }
      };
    }

    public ITask CreateTask(object xmlTask, IEnumerable<IOperation> operations)
    {
      CreationDelegate del;

      if (!delegateMap.TryGetValue(xmlTask.GetType(), out del))
      {
        del = CreateUnknownTask;
      }

      return del(xmlTask, operations);
    }

    private ITask CreateApprovalTask(object xmlTask, IEnumerable<IOperation> operations)
    {
      var task = (XmlApprovalTask)xmlTask;

      Guid operationGuid;

      // The timestamps are parsed from strings and shown in local time; new Guid throws
      // FormatException if task.Guid is not a valid GUID string.
      Task technicalTask = new Task
      {
        ID = task.ID,
        Guid = new Guid(task.Guid),
        Type = TaskType.Approval,
        Status = taskStatusConverter.ConvertFromString(task.Status),
        Created = DateTime.Parse(task.CreationTime).ToLocalTime(),
        LastChanged = DateTime.Parse(task.ModificationTime).ToLocalTime(),
        CompletionReason = task.CompletionReason,
        Approvers = objectInformationListBuilder.CreateObjectInformationList(task.Approvers)
      };

      // An empty completion time counts as "not completed" here, as in the workflow creator.
      if (!string.IsNullOrEmpty(task.CompletionTime))
      {
        technicalTask.Completed = DateTime.Parse(task.CompletionTime).ToLocalTime();
      }

      // CompletedBy stays null when the XML has no completer.
      if (task.CompletedBy != null)
      {
        technicalTask.CompletedBy = objectInformationBuilder.CreatePrincipalInformation(task.CompletedBy);
      }

      operationGuid = new Guid(task.OperationGuid);
      // FirstOrDefault leaves Operation null when no operation has this GUID, so approval tasks
      // tolerate a missing operation.
      technicalTask.Operation = operations.Where(op => op.Guid == operationGuid).FirstOrDefault();     

      return technicalTask;
    }

    private ITask CreateWorkflowTask(object xmlTask, IEnumerable<IOperation> operations)
    {
      var task = (XmlWorkflowTask)xmlTask;

      Guid operationGuid;

      // Unlike approval tasks, these carry workflow fields and have no approvers, completer or
      // completion reason.
      Task technicalTask = new Task
      {
        ID = task.ID,
        Guid = new Guid(task.Guid),
        Type = TaskType.Workflow,
        Status = taskStatusConverter.ConvertFromString(task.Status),
        Created = DateTime.Parse(task.CreationTime).ToLocalTime(),
        LastChanged = DateTime.Parse(task.ModificationTime).ToLocalTime(),
        Workflow = workflowDefinitionBuilder.Create(task.Definition),
        WorkflowInstanceID = task.WorkflowInstanceID,
        WorkflowInstanceData = task.InstanceData,
        CurrentActivity = task.CurrentActivityName
      };

      // An empty completion time counts as "not completed" here.
      if (!string.IsNullOrEmpty(task.CompletionTime))
      {
        technicalTask.Completed = DateTime.Parse(task.CompletionTime).ToLocalTime();
      }

      operationGuid = new Guid(task.OperationGuid);
      // First throws InvalidOperationException when nothing matches, so a workflow task needs its
      // operation to be in the list.
      technicalTask.Operation = operations.Where(op => op.Guid == operationGuid).First();

      return technicalTask;
    }

    private static ITask CreateGroupMembershipReviewTask(object xmlTask, IEnumerable<IOperation> operations)
    {
      Task technicalTask = new Task
      {
        Type = TaskType.GroupMembershipReview
      };      
      return technicalTask;
    }

    /// <summary>
    /// Only Type is set; every other property keeps its default, for example an empty Guid and a
    /// null Operation.
    /// </summary>
    private static ITask CreateScheduledLinkTask(object xmlTask, IEnumerable<IOperation> operations)
    {
      Task technicalTask = new Task
      {
        Type = TaskType.ScheduledLink
      };
      return technicalTask;
    }

    /// <summary>
    /// Used for any XML type missing from delegateMap; like the scheduled-link creator, it sets
    /// only Type.
    /// </summary>
    private static ITask CreateUnknownTask(object xmlTask, IEnumerable<IOperation> operations)
    {
      Task technicalTask = new Task
      {
        Type = TaskType.Unknown
      };
      return technicalTask;
    }
  }
}
