/*
 * Handles boolean attributes: values reach users unchanged, and stored text is read back with
 * bool.Parse.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Schema
{
    /// <summary>
    /// Handles attribute values of boolean syntax
    /// </summary>
    public class ArsBooleanSyntax : ArsAttributeSyntax
    {
        public ArsBooleanSyntax(string name)
            : base(name)
        {
        }

        protected override object ConvertValueToUserFriendlyForm(string name, object value)
        {
            return value;
        }

        protected override object DeserializeValue(string value)
        {
            // bool.Parse accepts only "true" or "false", in any case; any other text throws
            // FormatException instead of giving null.
            return bool.Parse(value);
        }
    }
}
