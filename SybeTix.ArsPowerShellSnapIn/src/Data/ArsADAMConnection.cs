/*
 * Connects to an AD LDS (ADAM) instance. It marks the shared connection parameters as ADAM and
 * splits the service name into a server name and an LDAP port. It resolves canonical names by
 * searching for objects whose name matches the last path component, then comparing each full
 * canonicalName.
 */
namespace SybeTix.ArsPowerShellSnapIn.Data
{
    using System;
    using SybeTix.ArsPowerShellSnapIn.DirectoryAccess;
    using SybeTix.ArsPowerShellSnapIn.BusinessLogic;

    public sealed class ArsADAMConnection : ArsConnection
    {
        private readonly int _portNumber;
        private readonly string _serverName;

        /// <summary>
        /// Sets IsAdam on the ConnectionParameters object that the caller passed in, so every
        /// holder of that object sees the change. For "srv1:50000" the server is "srv1" and the
        /// port is 50000. For "srv1" or "srv1:" the port stays 389. A non-numeric port such as
        /// "srv1:abc" leaves 0, because int.TryParse writes 0 to its out argument when it fails.
        /// </summary>
        internal ArsADAMConnection(IEnvironment environment, ConnectionParameters param)
            : base(environment, param)
        {
            Parameters.IsAdam = true;
            string[] strArray = param.ServiceName.Split(new char[] { ':' });
            this._portNumber = 0x185;  //389
            if ((strArray.Length > 1) && !string.IsNullOrEmpty(strArray[1]))
                int.TryParse(strArray[1], out this._portNumber);
            this._serverName = strArray[0];
        }

        /// <summary>
        /// Takes the text after the last '/' as the filter value: "root/OU1/Obj1" searches for
        /// name=Obj1 under the default naming context with no size limit. Several objects can share
        /// that name, so only the one whose canonicalName equals the full input, ignoring case, is
        /// accepted. The first such match wins, and null means none matched.
        /// </summary>
        protected override string LookupObjectDNByCanonicalName(IdentityParameter identity)
        {
            string canonicalName = identity.Value;
            string[] components = canonicalName.Split(new char[] { '/' });
            int rdnpos = components.Length;
            string filter = components[rdnpos - 1];

            var pref = ArsGetPreferences.Default;
            pref.Search.SizeLimit = 0;
            pref.Search.AddFilter(LdapFilter.AttributeEqual("name", filter));
            pref.Output.AddIncludedProperty("canonicalName");
            pref.Output.AddIncludedProperty("distinguishedName");

            var results = SearchForObjects(null, pref);
            foreach (LegacyDirectoryObject dirObj in results)
            {
                if (string.Equals((string)dirObj.Properties["canonicalName"],
                    canonicalName, StringComparison.CurrentCultureIgnoreCase))
                {
                    return dirObj.DN;
                }
            }
            return null;
        }

        public int Port
        {
            get { return this._portNumber; }
        }

        public string ServerName
        {
            get { return this._serverName; }
        }

        public override ArsConnectionType Type
        {
            get { return ArsConnectionType.ADAM; }
        }
    }
}
