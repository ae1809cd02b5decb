/*
 * Thin wrappers over WorkflowObjectFilter's static constructors. The property methods compare a
 * named workflow property through CreateComparison. The attribute methods test a directory
 * attribute through CreateAttributeComparison or CreateAttributePresent. Each call builds one leaf
 * filter; combining filters is left to the aggregator.
 */
using System;
using SybeTixServer.Workflow;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.SearchFilters
{
    /// <summary>
    /// Creates and initializes Workflow.WorkflowObjectFilter instances.
    /// </summary>
    class FilterFactory : IFilterFactory
    {
        /// <summary>
        /// The value is taken as object; the callers in this code pass strings, converting SIDs,
        /// GUIDs and enums first.
        /// </summary>
        WorkflowObjectFilter IFilterFactory.
            CreatePropertyEqualityFilter(string propertyName, object value)
        {
            return WorkflowObjectFilter.CreateComparison(propertyName,
                WorkflowObjectFilterOperator.Equals, value);
        }

        /// <summary>
        /// Inclusive lower bound, used for the start of date intervals; the less-or-equal method
        /// below gives the inclusive upper bound.
        /// </summary>
        WorkflowObjectFilter IFilterFactory.
            CreatePropertyGreaterOrEqualFilter(string propertyName, object value)
        {
            return WorkflowObjectFilter.CreateComparison(propertyName,
                WorkflowObjectFilterOperator.GreaterOrEquals, value);
        }

        WorkflowObjectFilter IFilterFactory.
            CreatePropertyLessOrEqualFilter(string propertyName, object value)
        {
            return WorkflowObjectFilter.CreateComparison(propertyName,
                WorkflowObjectFilterOperator.LessOrEquals, value);
        }

        /// <summary>
        /// Used for the parent-container criterion, where TargetDN must end with the container's
        /// DN.
        /// </summary>
        WorkflowObjectFilter IFilterFactory.CreatePropertyEndsWithFilter(string propertyName, object value)
        {
            return WorkflowObjectFilter.CreateComparison(propertyName, WorkflowObjectFilterOperator.EndsWith, value);
        }

        /// <summary>
        /// Unlike its siblings this method is public rather than an explicit interface
        /// implementation. TaskFilterFactory uses it to match task IDs by operation prefix.
        /// </summary>
        public WorkflowObjectFilter CreatePropertyStartsWithFilter(string propertyName, object value)
        {
            return WorkflowObjectFilter.CreateComparison(propertyName,
                WorkflowObjectFilterOperator.StartsWith, value);
        }

        /// <summary>
        /// Tests only that the attribute is present, whatever its value. The changed-attributes
        /// criterion relies on this.
        /// </summary>
        WorkflowObjectFilter IFilterFactory.CreateAttributePresentFilter(string attributeName)
        {
            return WorkflowObjectFilter.CreateAttributePresent(attributeName);
        }

        /// <summary>
        /// The attribute variants use the same operators as the property methods, but compare
        /// directory attribute values through CreateAttributeComparison.
        /// </summary>
        WorkflowObjectFilter IFilterFactory.CreateAttributeEqualityFilter(string attributeName, object value)
        {
            return WorkflowObjectFilter.CreateAttributeComparison(attributeName,
                WorkflowObjectFilterOperator.Equals, value);
        }

        WorkflowObjectFilter IFilterFactory.CreateAttributeStartsWithFilter(string attributeName, object value)
        {
            return WorkflowObjectFilter.CreateAttributeComparison(attributeName,
                WorkflowObjectFilterOperator.StartsWith, value);
        }

        WorkflowObjectFilter IFilterFactory.CreateAttributeEndsWithFilter(string attributeName, object value)
        {
            return WorkflowObjectFilter.CreateAttributeComparison(attributeName,
                WorkflowObjectFilterOperator.EndsWith, value);
        }
    }
}
