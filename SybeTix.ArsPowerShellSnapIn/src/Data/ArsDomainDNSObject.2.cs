/*
 * Represents a domain object, deriving its DNS name from the canonical name and caching its SID
 * parsed from the objectSid attribute.
 */
using System.Security.Principal;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic;
using SybeTix.ArsPowerShellSnapIn.DirectoryAccess;

namespace SybeTix.ArsPowerShellSnapIn.Data
{
    public class ArsDomainDNSObject : LegacyDirectoryObject
    {
        private SecurityIdentifier _sid;

        public ArsDomainDNSObject(IEnvironment environment, ArsConnection connection, IDirectoryObject directoryObject, ISearchResult searchResult)
            : base (environment, connection, directoryObject, searchResult)
        {
        }

        public string DnsName
        {
            // Trailing spaces and slashes are stripped, so a canonical name of "corp.example.com/"
            // becomes "corp.example.com".
            get { return CanonicalName.TrimEnd(new char[] {' ', '/'}); }
        }

        public override SecurityIdentifier Sid
        {
            get
            {
                if (_sid == null)
                {
                    // The binary SID is parsed once from offset 0 and reused on later reads.
                    var sidBytes  = (byte[]) GetAttributeValue("objectSid");
                    _sid          = new SecurityIdentifier(sidBytes, 0);
                }
                return _sid;
            }
        }
    }
}
