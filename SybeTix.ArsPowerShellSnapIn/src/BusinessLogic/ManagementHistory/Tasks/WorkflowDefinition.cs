/*
 * Exposes the Name and Guid of a wrapped ArsWorkflow. Both are explicit interface implementations,
 * so callers can reach them only through IWorkflowDefinition.
 */
using System;
using SybeTixServer.Common.Services.Configuration;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Tasks
{
  internal class WorkflowDefinition : IWorkflowDefinition
  {
    private readonly ArsWorkflow workflow;

    public WorkflowDefinition(ArsWorkflow workflow)
    {
      this.workflow = workflow;
    }

    string IWorkflowDefinition.Name
    {
      get { return workflow.Name; }
    }

    Guid IWorkflowDefinition.Guid
    {
      get { return workflow.Guid; }
    }
  }
}
