/*
 * Turns task search criteria into a WorkflowObjectFilter, unlike ITaskFilterBuilder, which yields
 * an ITaskFilter.
 */
using SybeTixServer.Workflow;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.TaskSearch
{
    public interface ITaskSearchFilterBuilder
    {
        WorkflowObjectFilter CreateFilter(ITaskSearchConfig config);
    }
}
