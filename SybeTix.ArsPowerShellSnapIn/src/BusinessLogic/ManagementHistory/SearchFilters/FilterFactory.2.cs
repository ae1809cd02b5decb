/*
 * Thin adapter from the IFilterFactory methods to WorkflowObjectFilter's static constructors. Each
 * method fixes one comparison operator and passes the name and value through unchanged. The
 * Property methods use CreateComparison and the Attribute methods use CreateAttributeComparison,
 * so the two families target different kinds of name.
 */
using SybeTixServer.Common.Services;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.SearchFilters
{
    internal class FilterFactory : IFilterFactory
    {
        WorkflowObjectFilter IFilterFactory.CreatePropertyEqualityFilter(string propertyName, object value)
        {
            // The value is passed as object, and callers in this code convert SIDs, GUIDs and enum
            // values to strings before calling.
            return WorkflowObjectFilter.CreateComparison(propertyName, WorkflowObjectFilterOperator.EqualityMatch, value);
        }

        WorkflowObjectFilter IFilterFactory.CreatePropertyGreaterOrEqualFilter(string propertyName, object value)
        {
            return WorkflowObjectFilter.CreateComparison(propertyName, WorkflowObjectFilterOperator.GreaterOrEqual, value);
        }

        WorkflowObjectFilter IFilterFactory.CreatePropertyLessOrEqualFilter(string propertyName, object value)
        {
            return WorkflowObjectFilter.CreateComparison(propertyName, WorkflowObjectFilterOperator.LessOrEqual, value);
        }

        WorkflowObjectFilter IFilterFactory.CreatePropertyEndsWithFilter(string propertyName, object value)
        {
            return WorkflowObjectFilter.CreateComparison(propertyName, WorkflowObjectFilterOperator.EndsWith, value);
        }

        /// <summary>
        /// Declared public rather than explicitly implemented, but TaskFilterFactory still reaches
        /// it through IFilterFactory.
        /// </summary>
        public WorkflowObjectFilter CreatePropertyStartsWithFilter(string propertyName, object value)
        {
            return WorkflowObjectFilter.CreateComparison(propertyName, WorkflowObjectFilterOperator.StartsWith, value);
        }

        WorkflowObjectFilter IFilterFactory.CreateAttributePresentFilter(string attributeName)
        {
            // Tests only whether the attribute exists; there is no value to compare.
            return WorkflowObjectFilter.CreateAttributePresent(attributeName);
        }

        WorkflowObjectFilter IFilterFactory.CreateAttributeEqualityFilter(string attributeName, object value)
        {
            return WorkflowObjectFilter.CreateAttributeComparison(attributeName, WorkflowObjectFilterOperator.EqualityMatch, value);
        }

        WorkflowObjectFilter IFilterFactory.CreateAttributeStartsWithFilter(string attributeName, object value)
        {
            return WorkflowObjectFilter.CreateAttributeComparison(attributeName, WorkflowObjectFilterOperator.StartsWith, value);
        }

        WorkflowObjectFilter IFilterFactory.CreateAttributeEndsWithFilter(string attributeName, object value)
        {
            return WorkflowObjectFilter.CreateAttributeComparison(attributeName, WorkflowObjectFilterOperator.EndsWith, value);
        }
    }
}
