/*
 * Builds a workflow definition from its XML string form.
 */
using SybeTixServer.Common.Services.Configuration;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Tasks
{
    public interface IWorkflowDefinitionBuilder
    {
        IWorkflowDefinition Create(string xmlWorkflow);
    }
}
