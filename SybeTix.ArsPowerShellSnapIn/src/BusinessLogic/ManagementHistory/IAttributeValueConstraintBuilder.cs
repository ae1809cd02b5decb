/*
 * Declares building one constraint from an untyped attribute and value pair.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory
{
    public interface IAttributeValueConstraintBuilder
    {
        IAttributeValueConstraint Create(object attribute, object value);
    }
}
