/*
 * Implements the Active Directory form of a connection. It lazily builds and caches a Domain
 * object from the default naming context, using the connection's credentials when present. It
 * resolves identities given as a canonical name, account name or UPN to a distinguished name by
 * searching through the inherited SearchForObjects. Each lookup returns the first matching DN, or
 * null when nothing matches.
 */
using System;
using System.DirectoryServices;
using System.DirectoryServices.ActiveDirectory;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic;
using SybeTix.ArsPowerShellSnapIn.Common;

namespace SybeTix.ArsPowerShellSnapIn.Data
{
    public sealed class ArsADConnection : ArsConnection
    {
        /// <summary>
        /// The constructor
        /// </summary>
        /// <param name="environment"></param>
        /// <param name="param"></param>
        internal ArsADConnection(IEnvironment environment, ConnectionParameters param)
            : base(environment, param)
        {
        }

        public override ArsConnectionType Type => ArsConnectionType.ActiveDirectory;

        public Domain Domain
        {
            get
            {
                // The Domain is resolved only on first access and then cached in the field, so
                // later reads skip the directory call. Without a NetworkCredential, the context is
                // built without explicit credentials.
                if (domain == null)
                {
                    // Trim('/') strips slashes from both ends of the canonical name, e.g.
                    // "corp.example.com/" becomes "corp.example.com", so the domain name is passed
                    // without them.
                    DirectoryContext dc =
                        Parameters.NetworkCredential == null
                            ? new DirectoryContext(
                                DirectoryContextType.Domain, DefaultNamingContext.CanonicalName.Trim('/'))
                            : new DirectoryContext(
                                DirectoryContextType.Domain, DefaultNamingContext.CanonicalName.Trim('/'),
                                Parameters.NetworkCredential.UserName, Parameters.NetworkCredential.Password);
                    domain = Domain.GetDomain(dc);
                }
                return domain;
            }
        }

        Domain domain;

        #region ADObject identification support

        /// <seealso cref="ArsConnection.LookupObjectDNByCanonicalName"/>
        protected override string LookupObjectDNByCanonicalName(
            IdentityParameter identity)
        {
            string objectCN = identity.Value;

            string[] cn = objectCN.Split(new char[] { '/' });

            // This local hides the cached Domain field. If no default naming context is available,
            // nothing can be resolved and null is returned.
            LegacyDirectoryObject domain = this.DefaultNamingContext;
            if (domain == null)
                return null;

            // Both "corp.example.com" (one part) and "corp.example.com/" (two parts, the second
            // empty) name the domain itself, so its DN is returned without searching.
            if (cn.Length == 1 || (cn.Length == 2 && string.IsNullOrEmpty(cn[1])))
                return domain.DN;

            // For "corp.example.com/Users/Alice" the search key is "Alice". Objects in other
            // containers may share that name.
            string name = cn[cn.Length - 1];
            ArsGetPreferences prefs = ArsGetPreferences.Default;

            // The object is searched for by its name (the last component of the
            // canonical name).  The name might not be unique, so the search could
            // yield multiple results.  Results are inspected one by one, until the
            // object with the requested canonical name is found.

            prefs.Search.SizeLimit = 0;
            prefs.Search.SearchRoot = IdentityParameter.FromObject(domain);
            prefs.Search.AddFilter(LdapFilter.AttributeEqual("name", name));
            prefs.Output.AddIncludedProperty("canonicalName");
            prefs.Output.AddIncludedProperty("distinguishedName");
            ArsSearchResults results = this.SearchForObjects(null, prefs);
            foreach (LegacyDirectoryObject obj in results)
            {
                // The comparison ignores case under the current culture, and the first object
                // whose canonical name matches is taken.
                if (string.Equals((string)obj.Properties["canonicalName"], objectCN,
                    StringComparison.CurrentCultureIgnoreCase))
                {
                    return obj.DN;
                }
            }
            return null;
        }

        /// <seealso cref="ArsConnection.LookupObjectDNByAccountName"/>
        protected override string LookupObjectDNByAccountName(IdentityParameter identity)
        {
            // This reads identity.User rather than identity.Value, which the other lookups use.
            string accountName = identity.User;
            ArsGetPreferences prefs = ArsGetPreferences.Default;

            prefs.Search.SizeLimit = 0;
            prefs.Search.AddFilter(LdapFilter.AttributeEqual("sAMAccountName", accountName));
            prefs.Output.AddIncludedProperty("distinguishedName");
            ArsSearchResults results = this.SearchForObjects(null, prefs);
            // Only the first result is used, so if several objects share the value, any extras are
            // ignored.
            foreach (LegacyDirectoryObject obj in results)
                return obj.DN;
            return null;
        }

        /// <seealso cref="ArsConnection.LookupObjectDNByUPN"/>
        protected override string LookupObjectDNByUPN(IdentityParameter identity)
        {
            string upn = identity.Value;
            ArsGetPreferences prefs = ArsGetPreferences.Default;

            prefs.Search.SizeLimit = 0;
            prefs.Search.AddFilter(LdapFilter.AttributeEqual("userPrincipalName", upn));
            prefs.Output.AddIncludedProperty("distinguishedName");
            ArsSearchResults results = this.SearchForObjects(null, prefs);
            foreach (LegacyDirectoryObject obj in results)
                return obj.DN;
            return null;
        }

        #endregion ADObject identification support

        /// <summary>
        /// Always returns true, whatever serviceName is passed.
        /// </summary>
        protected override bool UseCurrentConnection(string serviceName)
        {
            return true;
        }
    }
}
