/*
 * Holds one attribute condition: the attribute name, the value to compare against, and the kind of
 * comparison to make.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory
{
    public class AttributeValueConstraint : IAttributeValueConstraint
    {
        public string Name { get; set; }
        public string Value { get; set; }
        public AttributeValueConstraintType ConstraintType { get; set; }
    }
}
