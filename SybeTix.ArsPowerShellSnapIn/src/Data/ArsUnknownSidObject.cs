/*
 * Represents a SID with no directory object behind it, so the base receives null for both the
 * directory object and the search result. Name shows the SID as "Unknown (" + SID + ")", and DN
 * and Path return that same text so display code still gets a readable value.
 */
using System.DirectoryServices;
using System.Security.Principal;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic;
using SybeTix.ArsPowerShellSnapIn.DirectoryAccess;

namespace SybeTix.ArsPowerShellSnapIn.Data
{
    public class ArsUnknownSidObject : ArsSecurityPrincipalObject
    {
        private readonly SecurityIdentifier _sid;

        internal ArsUnknownSidObject( IEnvironment environment, ArsConnection connection, SecurityIdentifier sid )
            : base( environment, connection, null, null )
        {
            // Returned by the Sid override, so the inherited objectSid read never runs.
            _sid = sid;
        }

        public override SecurityIdentifier Sid
        {
            get
            {
                return _sid;
            }
        }

        public override string Name
        {
            get
            {
                return "Unknown (" + Sid.Value + ")";
            }
        }

        public override string DN
        {
            get
            {
                return Name;
            }
        }

        public override string Path
        {
            get
            {
                return Name;
            }
        }
    }
}
