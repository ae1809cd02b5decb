/*
 * Base for principals that carry a sAMAccountName, building a domain-qualified account name from
 * it.
 */
using SybeTix.ArsPowerShellSnapIn.BusinessLogic;
using SybeTix.ArsPowerShellSnapIn.DirectoryAccess;

namespace SybeTix.ArsPowerShellSnapIn.Data
{
    public abstract class ArsPersonObject : ArsSecurityPrincipalObject
    {
        internal ArsPersonObject(IEnvironment env, ArsConnection connection, IDirectoryObject directoryObject, ISearchResult searchResult)
            : base(env, connection, directoryObject, searchResult)
        {
        }

        public string SamAccountName
        {
            get { return (string)GetAttributeValue("sAMAccountName"); }
            set { SetAttributeValue("sAMAccountName", value); }
        }

        public override string AccountName
        {
            get
            {
                // If either the domain or the sAMAccountName is missing, the display name is used
                // instead; nothing is cached, so this check runs on each read.
                if (Domain == null || SamAccountName == null)
                    return DisplayName;
                // For a domain DNS name "corp.example.com" and sAMAccountName "jdoe" this yields
                // corp.example.com\jdoe.
                return Domain.DnsName + "\\" + SamAccountName;
            }
        }
    }
}
