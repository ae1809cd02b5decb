/*
 * Handles 32-bit integer attributes: values are shown unchanged, and text parses back to an int,
 * or to null.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Schema
{
    public class ArsInt32Syntax : ArsAttributeSyntax
    {
        public ArsInt32Syntax(string name)
            : base(name)
        {
        }

        protected override object ConvertValueToUserFriendlyForm(string name, object value)
        {
            return value;
        }

        protected override object DeserializeValue(string value)
        {
            int result;
            // int.TryParse fails on non-digit or out-of-range text such as "2147483648", which
            // gives null instead of an exception.
            if (int.TryParse(value, out result))
                return result;

            return null;
        }
    }
}
