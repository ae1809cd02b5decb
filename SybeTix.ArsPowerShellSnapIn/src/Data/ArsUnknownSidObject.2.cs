/*
 * Represents a principal known only by its SID, with no directory object behind it. Name, DN and
 * Path all return the same text, so S-1-5-21-1-2-3-500 gives "Unknown (S-1-5-21-1-2-3-500)".
 */
using System.Security.Principal;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic;

namespace SybeTix.ArsPowerShellSnapIn.Data
{
    public class ArsUnknownSidObject : ArsSecurityPrincipalObject
    {
        private readonly SecurityIdentifier _sid;

        internal ArsUnknownSidObject(IEnvironment environment, ArsConnection connection, SecurityIdentifier sid)
            : base(environment, connection, null, null)
        {
            _sid = sid;
        }

        public override SecurityIdentifier Sid
        {
            get { return _sid; }
        }

        public override string Name
        {
            get { return ("Unknown (" + Sid.Value + ")"); }
        }

        public override string DN
        {
            get { return Name; }
        }

        public override string Path
        {
            get { return Name; }
        }
    }
}
