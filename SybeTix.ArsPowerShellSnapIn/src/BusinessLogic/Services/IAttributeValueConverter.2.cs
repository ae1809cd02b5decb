/*
 * Converts an IAttribute value to a string, to an object, or to a display form.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services
{
    public interface IAttributeValueConverter
    {
        string Serialize(IAttribute attribute);
        object Deserialize(IAttribute attribute);
        object ToUserFriendly(IAttribute attribute);
    }
}
