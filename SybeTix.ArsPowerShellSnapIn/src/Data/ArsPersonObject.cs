/*
 * Abstract base for person-like security principals that reads and writes sAMAccountName and
 * builds a domain-qualified account name from it.
 */
using SybeTix.ArsPowerShellSnapIn.BusinessLogic;
using SybeTix.ArsPowerShellSnapIn.DirectoryAccess;
using SybeTix.ArsPowerShellSnapIn.Utility;

namespace SybeTix.ArsPowerShellSnapIn.Data
{
    public abstract class ArsPersonObject : ArsSecurityPrincipalObject
    {
        internal ArsPersonObject( IEnvironment env, ArsConnection connection, IDirectoryObject directoryObject, ISearchResult searchResult )
            : base( env, connection, directoryObject, searchResult )
        {
        }

        public string SamAccountName
        {
            get
            {
                // If GetAttributeValue returns null, the string cast yields null instead of
                // throwing.
                return (string)GetAttributeValue( "sAMAccountName" );
            }
            set
            {
                SetAttributeValue( "sAMAccountName", value );
            }
        }

        public override string AccountName
        {
            get
            {
                // Domain is null on an AD LDS connection.
                if( Domain == null )
                    return DisplayName;
                // Joined with one backslash, e.g. DnsName 'corp.example.com' and sAMAccountName
                // 'jdoe' give 'corp.example.com\jdoe'.
                return Domain.DnsName + @"\" + SamAccountName;
            }
        }
    }
}
