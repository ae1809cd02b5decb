/*
 * Turns one attribute value constraint into a server workflow object filter.
 */
using SybeTixServer.Common.Services;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.SearchFilters
{
    public interface IAttributeConstraintFilterFactory
    {
        WorkflowObjectFilter CreateFilter(IAttributeValueConstraint constraint);
    }
}
