/*
 * Turns a directory attribute's value into either a serialized string or a display-friendly
 * object, using the schema's syntax for that attribute name. If the schema does not accept the
 * name as valid, the syntax is skipped and the raw value comes back.
 */
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Dal.Interfaces;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services
{
    public class AttributeValueConverter : IAttributeValueConverter
    {
        private readonly ISchema _schema;

        public AttributeValueConverter(ISchema schema)
        {
            _schema = schema;
        }
        
        public string GetSerializedValue(IDirectoryAttribute attribute)
        {
            // An unknown name falls back to the value's own ToString, so Value must be non-null on
            // this path.
            if (!_schema.IsValidAttributeName(attribute.Name))
                return attribute.Value.ToString();

            var attributeInfo = _schema.GetAttribute(attribute.Name);
            return attributeInfo.Syntax.Serialize(attribute.Value);
        }

        public object GetUserFriendlyValue(IDirectoryAttribute attribute)
        {
            if (!_schema.IsValidAttributeName(attribute.Name))
                return attribute.Value;

            var attributeInfo = _schema.GetAttribute(attribute.Name);
            return attributeInfo.Syntax.ToUserFriendlyForm(attribute.Name, attribute.Value);
        }
    }
}
