/*
 * Declares the leaf WorkflowObjectFilter builders. Property filters compare a named property by
 * equality, lower or upper bound, prefix or suffix. Attribute filters test a named attribute for
 * presence, equality, prefix or suffix.
 */
using SybeTixServer.Workflow;
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.SearchFilters
{
    public interface IFilterFactory
    {
        WorkflowObjectFilter CreatePropertyEqualityFilter(string propertyName, object value);
        WorkflowObjectFilter CreatePropertyGreaterOrEqualFilter(string propertyName, object value);
        WorkflowObjectFilter CreatePropertyLessOrEqualFilter(string propertyName, object value);
        WorkflowObjectFilter CreatePropertyEndsWithFilter(string propertyName, object value);
        WorkflowObjectFilter CreatePropertyStartsWithFilter(string propertyName, object value);

        /// <summary>
        /// Attribute filters have no bound comparisons, and this is the only builder that takes no
        /// value.
        /// </summary>
        WorkflowObjectFilter CreateAttributePresentFilter(string attributeName);
        WorkflowObjectFilter CreateAttributeEqualityFilter(string attributeName, object value);
        WorkflowObjectFilter CreateAttributeStartsWithFilter(string attributeName, object value);
        WorkflowObjectFilter CreateAttributeEndsWithFilter(string attributeName, object value);
    }
}
