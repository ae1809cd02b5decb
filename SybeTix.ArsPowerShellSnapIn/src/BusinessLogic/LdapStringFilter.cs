/*
 * Holds an already-formed filter string and returns it unchanged from Evaluate, with no escaping
 * or wrapping. Clone copies the same string.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic
{
    public class LdapStringFilter : LdapFilter
    {
        private readonly string _filter;

        public LdapStringFilter(string filter)
        {
            _filter = filter;
        }

        public override string Evaluate()
        {
            return _filter;
        }

        public override object Clone()
        {
            return new LdapStringFilter(_filter);
        }
    }
}
