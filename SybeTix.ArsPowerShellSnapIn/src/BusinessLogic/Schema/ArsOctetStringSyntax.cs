/*
 * Shows and stores octet-string attribute values as text. Byte arrays become a hex string through
 * ToHexString, other values use ToString, and stored text turns back into bytes through
 * FromHexString. The display form is the same string that SerializeValue produces.
 */
using SybeTix.ArsPowerShellSnapIn.Utility;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Schema
{
    public class ArsOctetStringSyntax : ArsAttributeSyntax
    {
        public ArsOctetStringSyntax(string name)
            : base(name)
        {
        }

        protected override object ConvertValueToUserFriendlyForm(string name, object value)
        {
            return value == null ? null : SerializeValue(value);
        }

        protected override string SerializeValue(object value)
        {
            if(value == null)
                return null;

            byte[] bytes = value as byte[];    

            if (bytes != null)
            {
                return bytes.ToHexString();
            }
            else
            {
                return value.ToString();
            }
        }

        protected override object DeserializeValue(string value)
        {
            return value.FromHexString();
        }
    }
}
