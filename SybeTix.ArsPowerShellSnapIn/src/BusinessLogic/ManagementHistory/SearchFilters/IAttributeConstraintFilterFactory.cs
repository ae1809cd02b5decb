/*
 * Declares turning one attribute value constraint into a WorkflowObjectFilter.
 */
using SybeTixServer.Workflow;
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.SearchFilters
{
    public interface IAttributeConstraintFilterFactory
    {
        WorkflowObjectFilter CreateFilter(IAttributeValueConstraint constraint);
    }
}
