/*
 * Creates primitive server workflow object filters on properties or attributes: equality, prefix
 * and suffix, and for properties also lower and upper bounds, plus attribute presence.
 */
using SybeTixServer.Common.Services;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.SearchFilters
{
    public interface IFilterFactory
    {
        WorkflowObjectFilter CreatePropertyEqualityFilter(string propertyName, object value);

        /// <summary>
        /// Property filters have greater-or-equal and less-or-equal variants that attribute filters
        /// lack.
        /// </summary>
        WorkflowObjectFilter CreatePropertyGreaterOrEqualFilter(string propertyName, object value);

        WorkflowObjectFilter CreatePropertyLessOrEqualFilter(string propertyName, object value);

        WorkflowObjectFilter CreatePropertyEndsWithFilter(string propertyName, object value);

        WorkflowObjectFilter CreatePropertyStartsWithFilter(string propertyName, object value);

        /// <summary>
        /// Takes only an attribute name, with no value.
        /// </summary>
        WorkflowObjectFilter CreateAttributePresentFilter(string attributeName);

        WorkflowObjectFilter CreateAttributeEqualityFilter(string attributeName, object value);

        WorkflowObjectFilter CreateAttributeStartsWithFilter(string attributeName, object value);

        WorkflowObjectFilter CreateAttributeEndsWithFilter(string attributeName, object value);
    }
}
