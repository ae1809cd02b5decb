/*
 * A plain mutable record for one management-history task, filled in by TaskBuilder. Which
 * properties get values depends on the task kind, and the rest keep their defaults.
 */
using System;
using System.Collections.Generic;
using SybeTixServer.Common.Services.Configuration;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Operations;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Tasks
{
  internal class Task : ITask
  {
    public string ID { get; set; }
    public Guid Guid { get; set; }
    public TaskType Type { get; set; }
    public TaskStatus Status { get; set; }
    public DateTime Created { get; set; }
    public DateTime LastChanged { get; set; }
    /// <summary>
    /// This stays null when the source task has no completion time.
    /// </summary>
    public DateTime? Completed { get; set; }
    public IOperation Operation { get; set; }
    public IPrincipalInformation CompletedBy { get; set; }
    public string CompletionReason { get; set; }
    public IEnumerable<IObjectInformation> Approvers { get; set; }
    public IWorkflowDefinition Workflow { get; set; }
    public string WorkflowInstanceID { get; set; }
    public string CurrentActivity { get; set; }
    public string WorkflowInstanceData { get; set; }
  }
}
