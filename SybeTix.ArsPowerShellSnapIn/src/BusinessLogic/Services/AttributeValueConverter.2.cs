using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services
{
    /// <summary>
    /// Provides methods to convert attribute values between different formats:
    /// internal formats as held in ObjectCache, Windows native formats as used
    /// by LDAP and ADSI, user-friendly formats as output to clients.
    /// </summary>
    public class AttributeValueConverter : IAttributeValueConverter
    {
        private readonly ISchema _schema;

        public AttributeValueConverter(ISchema schema)
        {
            _schema = schema;
        }

        /// <summary>
        /// Provides an attribute value in Windows native format for the
        /// specified attribute.
        /// </summary>
        public string Serialize(IAttribute attribute)
        {
            // Names the schema does not recognise are returned through ToString without syntax
            // conversion, so a null value throws here.
            if (!_schema.IsValidAttributeName(attribute.Name))
                return attribute.Value.ToString();
            IAttributeInfo attr = _schema.GetAttribute(attribute.Name);
            return attr.Syntax.Serialize(attribute.Value);
        }

        /// <summary>
        /// Provides an attribute value that is suitable for passing to
        /// methods of ADSI and System.DirectoryServices, based on the
        /// specified attribute value.
        /// </summary>
        public object Deserialize(IAttribute attribute)
        {
            // A null value is returned as null without consulting the schema.
            if (attribute.Value == null) return null;
            // Only string values are converted; any other value is assumed to be in native form
            // already and is returned unchanged.
            if (!(attribute.Value is string)) return attribute.Value;
            if (!_schema.IsValidAttributeName(attribute.Name)) return attribute.Value;
            IAttributeInfo attr = _schema.GetAttribute(attribute.Name);
            return attr.Syntax.Deserialize(attribute.Value as string);
        }

        /// <summary>
        /// Provides an attribute value that is suitable for showing to
        /// users based on the specified attribute value.
        /// </summary>
        public object ToUserFriendly(IAttribute attribute)
        {
            // Names the schema does not recognise are returned unchanged, including null values.
            if (!_schema.IsValidAttributeName(attribute.Name))
                return attribute.Value;
            IAttributeInfo attr = _schema.GetAttribute(attribute.Name);
            return attr.Syntax.ToUserFriendlyForm(attribute.Name, attribute.Value);
        }
    }
}
