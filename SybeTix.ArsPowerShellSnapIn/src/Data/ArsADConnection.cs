/*
 * Active Directory version of the connection: it turns identities into distinguished names, builds
 * user enabled and disabled filters, maps terminal services parameter names, sets passwords and
 * resolves the domain object. The three lookups work the same way: default preferences, size limit
 * 0, one equality filter and distinguishedName in the output, then a SearchForObjects call with a
 * null first argument. The terminal services map and the Domain object are each built on first use
 * and cached in a field.
 */
namespace SybeTix.ArsPowerShellSnapIn.Data
{
    using System;
    using System.Collections;
    using System.DirectoryServices;
    using System.DirectoryServices.ActiveDirectory;
    using System.Security.Principal;

    using BusinessLogic;

    using SybeTix.ArsPowerShellSnapIn.DirectoryAccess;

    public sealed class ArsADConnection : ArsConnection
    {
        /// <summary>
        /// Cache for the Domain property, filled on the first get.
        /// </summary>
        Domain _domain = null;
        /// <summary>
        /// Cache for TerminalServicesProperties, built on the first get and returned as the same
        /// instance afterwards.
        /// </summary>
        Hashtable _tsProperties;

        internal ArsADConnection(IEnvironment environment, ConnectionParameters param)
            : base(environment, param)
        {
        }

        /// <summary>
        /// Splits the canonical name on '/' and searches under the default naming context for
        /// objects whose name equals the last component. It returns the DN of the first result
        /// whose canonicalName matches the whole input, ignoring case, or null.
        /// </summary>
        protected override string LookupObjectDNByCanonicalName(IdentityParameter identity)
        {
            string canonicalName = identity.Value;
            string[] components = canonicalName.Split(new char[] { '/' });
            LegacyDirectoryObject dnc = DefaultNamingContext;
            // Without a default naming context there is no search root, so no DN can be resolved.
            if (dnc == null)
            {
                return null;
            }
            int count = components.Length;
            // A bare domain such as "dom" (count 1) or "dom/" (count 2, empty second part) names
            // the naming context itself, so its DN is returned without a search.
            if (count == 1
                || (count == 2 && String.IsNullOrEmpty(components[1])))
            {
                return dnc.DN;
            }
            // For "dom/OU1/Obj" the search is on name=Obj. Objects in other containers can share
            // that name, which is why each result's canonicalName is compared below.
            string name = components[count - 1];
            ArsGetPreferences prefs = ArsGetPreferences.Default;
            prefs.Search.SizeLimit = 0;
            prefs.Search.SearchRoot = IdentityParameter.FromObject(dnc);
            prefs.Search.AddFilter(LdapFilter.AttributeEqual("name", name));
            prefs.Output.AddIncludedProperty("canonicalName");
            prefs.Output.AddIncludedProperty("distinguishedName");
            ArsSearchResults results = SearchForObjects(null, prefs);
            foreach (LegacyDirectoryObject result in results)
            {
                if (String.Equals((string)result.Properties["canonicalName"], canonicalName, StringComparison.CurrentCultureIgnoreCase))
                {
                    return result.DN;
                }
            }
            return null;
        }

        /// <summary>
        /// Searches by sAMAccountName taken from identity.User and returns the DN of the first
        /// result, or null when nothing matches.
        /// </summary>
        protected override string LookupObjectDNByAccountName(IdentityParameter identity)
        {
            string accountName = identity.User;
            ArsGetPreferences prefs = ArsGetPreferences.Default;
            prefs.Search.SizeLimit = 0;
            prefs.Search.AddFilter(LdapFilter.AttributeEqual("sAMAccountName", accountName));
            prefs.Output.AddIncludedProperty("distinguishedName");
            ArsSearchResults results = SearchForObjects(null, prefs);
            // The loop returns on its first pass, so any further matches are ignored.
            foreach (LegacyDirectoryObject result in results)
            {
                return result.DN;
            }
            return null;
        }

        /// <summary>
        /// Same as the account name lookup but on userPrincipalName, with the value escaped for
        /// LDAP before it goes into the filter.
        /// </summary>
        protected override string LookupObjectDNByUPN(IdentityParameter identity)
        {
            string upn = identity.Value;
            ArsGetPreferences prefs = ArsGetPreferences.Default;
            prefs.Search.SizeLimit = 0;
            prefs.Search.AddFilter(LdapFilter.AttributeEqual("userPrincipalName", SybeTixServer.LdapFilter.EscapeStringValue(upn)));
            prefs.Output.AddIncludedProperty("distinguishedName");
            ArsSearchResults results = SearchForObjects(null, prefs);
            foreach (LegacyDirectoryObject result in results)
            {
                return result.DN;
            }
            return null;
        }

        /// <summary>
        /// Returns true whatever service name is passed.
        /// </summary>
        protected override bool UseCurrentConnection(string serviceName)
        {
            return true;
        }

        public override ArsConnectionType Type
        {
            get
            {
                return ArsConnectionType.ActiveDirectory;
            }
        }

        /// <summary>
        /// Bitwise AND on userAccountControl with value 2, the account disabled flag.
        /// </summary>
        public override LdapFilter GetUserDisabledFilter()
        {
            return LdapFilter.AttributeAnd(
                "userAccountControl", "2");
        }

        /// <summary>
        /// Enabled users are those the disabled filter does not match.
        /// </summary>
        public override LdapFilter GetUserEnabledFilter()
        {
            return LdapFilter.Not(GetUserDisabledFilter());
        }

        public override Hashtable TerminalServicesProperties
        {
            get
            {
                // Maps 15 Ts-prefixed parameter names to directory property names. Every caller
                // gets the same table, so any change a caller makes is seen by later callers.
                if (_tsProperties == null)
                {
                    _tsProperties = new Hashtable();
                    _tsProperties.Add("TsProfilePath", "TerminalServicesProfilePath");
                    _tsProperties.Add("TsHomeDirectory", "TerminalServicesHomeDirectory");
                    _tsProperties.Add("TsHomeDrive", "TerminalServicesHomeDrive");
                    _tsProperties.Add("TsAllowLogon", "AllowLogon");
                    _tsProperties.Add("TsEnableRemoteControl", "EnableRemoteControl");
                    _tsProperties.Add("TsMaxDisconnectionTime", "MaxDisconnectionTime");
                    _tsProperties.Add("TsMaxConnectionTime", "MaxConnectionTime");
                    _tsProperties.Add("TsMaxIdleTime", "MaxIdleTime");
                    _tsProperties.Add("TsReconnectionAction", "ReconnectionAction");
                    _tsProperties.Add("TsBrokenConnectionAction", "BrokenConnectionAction");
                    _tsProperties.Add("TsConnectClientDrivesAtLogon", "ConnectClientDrivesAtLogon");
                    _tsProperties.Add("TsConnectClientPrintersAtLogon", "ConnectClientPrintersAtLogon");
                    _tsProperties.Add("TsDefaultToMainPrinter", "DefaultToMainPrinter");
                    _tsProperties.Add("TsWorkDirectory", "TerminalServicesWorkDirectory");
                    _tsProperties.Add("TsInitialProgram", "TerminalServicesInitialProgram");
                }
                return _tsProperties;
            }
        }

        public override void SetUserPassword(LegacyUserObject user, string password)
        {
            // Set password
            PasswordEncodingMethod passwordEncoding = PasswordEncodingMethod.PasswordEncodingClear;
            // If the bind flags include encryption, the password is sent with SSL encoding,
            // otherwise as clear text.
            if ((BindFlags & AuthenticationTypes.Encryption) == AuthenticationTypes.Encryption)
            {
                passwordEncoding = PasswordEncodingMethod.PasswordEncodingSsl;
            }
            try
            {
                // The encoding option is set before SetPassword so that the call uses it.
                user.RawObject.Options.PasswordEncoding = passwordEncoding;
                user.RawObject.SetPassword(password);
            }
            catch (Exception e)
            {
                // Only an inner UnauthorizedAccessException is reported as missing rights, and
                // every other failure is reported as a policy violation. The inner exception, or
                // the failure itself when it has none, is kept as the cause.
                if(e.InnerException is UnauthorizedAccessException)
                    throw new Exception("Access is denied. You have insufficient rights to perform this operation.", e.InnerException);
                else
                    throw new Exception("Password doesn't conform password policy.", e.InnerException ?? e);
            }
        }

        /// <summary>
        /// Resolves the domain from the default naming context's canonical name and caches it.
        /// </summary>
        public Domain Domain
        {
            get
            {
                if (_domain == null)
                {
                    DirectoryContext ctx = null;
                    // Explicit credentials from the connection parameters are used only when
                    // present. Otherwise the context uses the caller's identity.
                    if (Parameters.NetworkCredential == null)
                    {
                        // Slashes are trimmed from the ends, so "dom/" becomes "dom".
                        ctx = new DirectoryContext(DirectoryContextType.Domain, DefaultNamingContext.CanonicalName.Trim(new Char[] { '/' }));
                    }
                    else
                    {
                        ctx = new DirectoryContext(DirectoryContextType.Domain, DefaultNamingContext.CanonicalName.Trim(new Char[] { '/' }),
                                Parameters.NetworkCredential.UserName, Parameters.NetworkCredential.Password);
                    }
                    // If GetDomain throws, _domain stays null and the next get tries again.
                    _domain = Domain.GetDomain(ctx);
                }
                return _domain;
            }
        }
    }
}
