/*
 * Negates one wrapped filter. Evaluate normalizes the inner filter and renders it inside (! ).
 * Clone wraps a clone of the inner filter instead of the original.
 */
using System.Text;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic
{
    public class LdapNotFilter : LdapFilter
    {
        private readonly LdapFilter _innerFilter;

        public LdapNotFilter(LdapFilter filter)
        {
            _innerFilter = filter;
        }

        public override string Evaluate()
        {
            Normalize();
            
            var builder = new StringBuilder();
            builder.Append("(!");
            builder.Append(_innerFilter.Evaluate());
            builder.Append(")");
            return builder.ToString();
        }

        public override object Clone()
        {
            return new LdapNotFilter(_innerFilter.Clone() as LdapFilter);
        }

        internal override void Normalize()
        {
            _innerFilter.Normalize();
        }
    }
}
