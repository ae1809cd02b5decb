/*
 * Maps one attribute value constraint to a workflow filter by switching on its constraint type.
 * The injected filter factory builds each filter.
 */
using SybeTixServer.Workflow;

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
			switch (constraint.ConstraintType)
			{
				case AttributeValueConstraintType.Any:
					// Any ignores Value and requires only that the attribute be present.
					return filterFactory.CreateAttributePresentFilter(constraint.Name);

				case AttributeValueConstraintType.Equals:
					// Equals, StartsWith and EndsWith pass the name and value unchanged to the
					// matching factory method.
					return filterFactory.CreateAttributeEqualityFilter(constraint.Name, constraint.Value);

				case AttributeValueConstraintType.StartsWith:
					return filterFactory.CreateAttributeStartsWithFilter(constraint.Name, constraint.Value);

				case AttributeValueConstraintType.EndsWith:
					return filterFactory.CreateAttributeEndsWithFilter(constraint.Name, constraint.Value);

				// Any other constraint type returns null rather than throwing, so the caller gets
				// no filter for it.
				default:
					return null;
			}
		}
	}
}
