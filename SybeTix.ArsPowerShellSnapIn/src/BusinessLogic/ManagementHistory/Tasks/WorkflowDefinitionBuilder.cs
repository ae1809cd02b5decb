/*
 * Turns a workflow XML string into an IWorkflowDefinition by parsing it with the injected
 * serializer and wrapping the result.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Tasks
{
  internal class WorkflowDefinitionBuilder : IWorkflowDefinitionBuilder
  {
    private readonly IXmlObjectSerializer serializer;

    public WorkflowDefinitionBuilder(IXmlObjectSerializer serializer)
    {
      this.serializer = serializer;
    }

    public IWorkflowDefinition Create(string xmlWorkflow)
    {
      return new WorkflowDefinition(serializer.GetWorkflowFromString(xmlWorkflow));
    }
  }
}
