/*
 * Maps one attribute value constraint to a WorkflowObjectFilter by choosing, from the constraint
 * type, which method of the injected filter factory to call with the constraint's name and value.
 */
using SybeTixServer.Common;
using SybeTixServer.Common.Services;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.SearchFilters
{
    internal class AttributeConstraintFilterFactory : IAttributeConstraintFilterFactory
    {
        readonly IFilterFactory filterFactory;

        public AttributeConstraintFilterFactory(IFilterFactory filterFactory)
        {
            this.filterFactory = filterFactory;
        }
        WorkflowObjectFilter IAttributeConstraintFilterFactory.CreateFilter(IAttributeValueConstraint constraint)
        {
            // A null constraint throws NullReferenceException here.
            switch (constraint.ConstraintType)
            {
                case AttributeValueConstraintType.Any:
                    // Any only requires the attribute to be present, so the constraint's Value is
                    // not used.
                    return this.filterFactory.CreateAttributePresentFilter(constraint.Name);
                case AttributeValueConstraintType.Equals:
                    return this.filterFactory.CreateAttributeEqualityFilter(constraint.Name, constraint.Value);
                case AttributeValueConstraintType.StartsWith:
                    return this.filterFactory.CreateAttributeStartsWithFilter(constraint.Name, constraint.Value);
                case AttributeValueConstraintType.EndsWith:
                    return this.filterFactory.CreateAttributeEndsWithFilter(constraint.Name, constraint.Value);
                // Any other constraint type yields null rather than an exception, so callers must
                // check the result.
                default:
                    return null;
            }
        }
    }
}
