/*
 * Maps an ITaskSearchConfig to a WorkflowObjectFilter from SybeTixServer.Common.Services.
 */
using SybeTixServer.Common.Services;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.TaskSearch
{
    public interface ITaskSearchFilterBuilder
    {
        WorkflowObjectFilter CreateFilter(ITaskSearchConfig config);
    }
}
