/*
 * Mutable constraint on a named attribute value, with its comparison kind.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory
{
    public interface IAttributeValueConstraint
    {
        string Name { get; set; }

        string Value { get; set; }

        AttributeValueConstraintType ConstraintType { get; set; }

    }
}
