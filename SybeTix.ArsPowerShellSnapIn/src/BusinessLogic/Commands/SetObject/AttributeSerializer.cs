using System.Linq;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.SetObject
{
    /// <summary>
    /// With -DeserializeValues, turns the exported text form of a value back into its directory
    /// value through the attribute's schema syntax; each value of an array is turned on its own.
    /// </summary>
    internal sealed class AttributeSerializer : IAttributeSerializer
    {
        private readonly IAttributeValueConverter converter;

        public AttributeSerializer(IAttributeValueConverter converter)
        {
            this.converter = converter;
        }

        public IAttribute Deserialize(ISetObjectConfig config, IAttribute serializedAttribute)
        {
            if (!config.DeserializeAttributes)
            {
                return serializedAttribute;
            }

            object value = serializedAttribute.Value;
            object[] values = value as object[];
            object result = values != null
                ? values.Select(v => converter.Deserialize(new ObjectAttribute(serializedAttribute.Name, v))).ToArray()
                : converter.Deserialize(serializedAttribute);
            return new ObjectAttribute(serializedAttribute.Name, result);
        }
    }
}
