using System.Text;
using SybeTix.ArsPowerShellSnapIn.Utility;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic
{
    /// <summary>
    ///     Represents a single condition clause that compares the value of an attribute 
    ///     with a specified value
    /// </summary>
    public class LdapAttributeMatchFilter : LdapFilter
    {
        private readonly LdapOperatorType _operation;
        private readonly string _name;
        private readonly string _value;

        public LdapAttributeMatchFilter(LdapOperatorType op, string attributeName, string attributeValue)
        {
            _operation = op;
            _name = attributeName;
            _value = attributeValue;
        }
        public LdapAttributeMatchFilter(LdapOperatorType op, string attributeName, byte[] bytes)
        {
            _operation = op;
            _name = attributeName;
            // The bytes are converted to text once here, so Evaluate and Clone handle both
            // constructors in the same way.
            _value = QConvert.ToQuotedHexString(bytes);
        }

        /// <summary>
        ///     Returns the LDAP syntax representation of the filter.
        /// </summary>
        /// <returns>
        ///     The filter clause in LDAP syntax.
        /// </returns>
        public override string Evaluate()
        {
            // An operator not listed here leaves this null; Append then adds nothing between the
            // name and the value.
            string operatorValue = null;
            switch (_operation)
            {
                case LdapOperatorType.Equal:
                    operatorValue = "=";
                    break;
                case LdapOperatorType.ApproximatelyEqual:
                    operatorValue = "~=";
                    break;
                case LdapOperatorType.GreaterOrEqual:
                    operatorValue = ">=";
                    break;
                case LdapOperatorType.LesserOrEqual:
                    operatorValue = "<=";
                    break;
                case LdapOperatorType.BitwiseAnd:
                    // These are Active Directory extensible matching rules: 803 is bitwise AND,
                    // 804 is bitwise OR and 1941 is in-chain. Example:
                    // (userAccountControl:1.2.840.113556.1.4.803:=2).
                    operatorValue = ":1.2.840.113556.1.4.803:=";
                    break;
                case LdapOperatorType.BitwiseOr:
                    operatorValue = ":1.2.840.113556.1.4.804:=";
                    break;
                case LdapOperatorType.Chain:
                    operatorValue = ":1.2.840.113556.1.4.1941:=";
                    break;
            }

            var sb = new StringBuilder();
            sb.Append("(");
            sb.Append(_name);
            sb.Append(operatorValue);
            // The value is inserted verbatim; characters such as '(', ')', '*' and '\' must
            // already be escaped by the caller if they are meant literally.
            sb.Append(_value);
            sb.Append(")");

            return sb.ToString();
        }

        /// <summary>
        ///     Make a deep copy of the filter
        /// </summary>
        /// <returns>
        ///     A new object, which is a copy of this LdapFilter object.
        /// </returns>
        public override object Clone()
        {
            // The stored text is passed to the string constructor, so a filter built from bytes is
            // not converted a second time.
            return new LdapAttributeMatchFilter(_operation, _name, _value);
        }
    }
}
