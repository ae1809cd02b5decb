/*
 * A settable constraint: an attribute Name, a Value, and how they compare.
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
