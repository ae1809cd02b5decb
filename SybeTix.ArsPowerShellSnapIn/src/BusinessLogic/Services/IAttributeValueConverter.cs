/*
 * Declares two renderings of a directory attribute's value: a serialized string and a
 * user-friendly object.
 */
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters;
using SybeTix.ArsPowerShellSnapIn.DataObjects;
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services
{
    public interface IAttributeValueConverter
    {
        string GetSerializedValue(IDirectoryAttribute attribute);
        object GetUserFriendlyValue(IDirectoryAttribute attribute);
    }
}
