/*
 * Renders a single attribute comparison as an LDAP filter term of the form (name op value). The
 * text constructor escapes parentheses and slashes as backslash hex codes. The byte constructor
 * stores the string QConvert.ToQuotedHexString makes. Evaluate maps the operator enum to its
 * symbol or extensible-match rule OID and joins the three parts.
 */
using System.Text;
using SybeTix.ArsPowerShellSnapIn.Utility;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic
{
    public class LdapAttributeMatchFilter: LdapFilter
    {
        private readonly LdapOperatorType _operation;
        private readonly string _name;
        private readonly string _value;

        public LdapAttributeMatchFilter(LdapOperatorType op, string attributeName, string attributeValue)
        {
            _operation = op; 
            _name = attributeName;
            _value = attributeValue;
            // A null value stays null, and Evaluate then appends nothing for it, giving (cn=) for
            // Equal. Otherwise "a(b)" becomes "a\28b\29", so Equal on cn evaluates to
            // (cn=a\28b\29).
            if (_value != null)
            {
                //Escape special character
                _value = _value.Replace("(", "\\28").Replace(")", "\\29").Replace("/", "\\2f");
            }
        }

        public LdapAttributeMatchFilter(LdapOperatorType op, string attributeName, byte[] bytes)
        {
            _operation = op;
            _name = attributeName;
            _value = QConvert.ToQuotedHexString(bytes);
        }

        public override string Evaluate()
        {
            // An operator value not listed in the switch leaves op null, and StringBuilder.Append
            // adds a null string as nothing.
            string op = null;

            switch (_operation)
            {
                case (LdapOperatorType.Equal):
                    op = "=";
                    break;
                case (LdapOperatorType.ApproximatelyEqual):
                    op = "~=";
                    break;
                case (LdapOperatorType.GreaterOrEqual):
                    op = ">=";
                    break;
                case (LdapOperatorType.LesserOrEqual):
                    op = "<=";
                    break;
                case (LdapOperatorType.BitwiseAnd):
                    op = ":1.2.840.113556.1.4.803:=";
                    break;
                case (LdapOperatorType.BitwiseOr):
                    op = ":1.2.840.113556.1.4.804:=";
                    break;
                case (LdapOperatorType.Chain):
                    op = ":1.2.840.113556.1.4.1941:=";
                    break;
            }
            var builder = new StringBuilder();

            builder.Append("(");
            builder.Append(_name);
            builder.Append(op);
            builder.Append(_value);
            builder.Append(")");

            return builder.ToString();
        }

        public override object Clone()
        {
            // The clone is built through the string constructor, so the stored value passes
            // through escaping again. Text already escaped there comes through unchanged, since
            // its escape codes contain none of the three replaced characters.
            return new LdapAttributeMatchFilter(_operation, _name, _value);
        }
    }
}
