/*
 * Builds one attribute value constraint from untyped attribute and value inputs.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory
{
    public interface IAttributeValueConstraintBuilder
    {
        IAttributeValueConstraint Create(object attribute, object value);
    }
}
