/*
 * A named syntax that converts attribute values between objects, strings and a display form.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Schema
{
    public interface ISyntax
    {
        string Name { get; }
        object ToUserFriendlyForm(string name, object value);
        string Serialize(object value);
        object Deserialize(string value);
    }
}
