// Stand-in plumbing: how the stand-ins of this assembly (System.DirectoryServices, the ADSI namespaces, SID and
// account-name translation) reach the directory stand-in of stubs/Directory, which fills these in when it loads.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace SybeTix.Stubs
{
    public static class DirectoryHook
    {
        /// <summary>Binds an ADSI path ("LDAP://…", "GC://…", "EDMS://…") with a user name, a password and ADS_AUTHENTICATION_ENUM flags; returns the IADs object.</summary>
        public static Func<string, string, string, int, object> Bind;

        /// <summary>An account name ("DOMAIN\name", a UPN or a DN) to its binary SID; null where the directory has none.</summary>
        public static Func<string, byte[]> NameToSid;

        /// <summary>A binary SID to its account name "DOMAIN\name"; null where the directory has none.</summary>
        public static Func<byte[], string> SidToName;

        /// <summary>A name in one ADS_NAME_TYPE_ENUM form (8: any form) to another; null where the directory has none.</summary>
        public static Func<int, string, int, string> TranslateName;

        /// <summary>Answers an LDAP request of System.DirectoryServices.Protocols (LdapConnection.SendRequest) with its response.</summary>
        public static Func<System.DirectoryServices.Protocols.DirectoryRequest, System.DirectoryServices.Protocols.DirectoryResponse> SendRequest;

        /// <summary>Loads the directory stand-in, whose static constructor fills in the members above.</summary>
        public static void EnsureLoaded()
        {
            if (Bind == null)
            {
                RuntimeHelpers.RunClassConstructor(Type.GetType("SybeTix.Stubs.Directory.DirectoryServer, SybeTix.Stubs.Directory", true).TypeHandle);
            }
        }
    }

    /// <summary>What System.DirectoryServices needs of a bound ADSI object beyond IADs: its loaded attribute names, search under it, delete with its subtree.</summary>
    public interface IStandInObject
    {
        ICollection<string> PropertyNames { get; }

        /// <summary>scope: 0 base, 1 one level, 2 subtree. attributes: null or empty for all. asq: the attribute of an attribute-scoped query, or null.
        /// Values come typed as DirectorySearcher gives them (large integers as long).</summary>
        IEnumerable<KeyValuePair<string, IDictionary<string, object[]>>> Search(string filter, int scope, string[] attributes, int sizeLimit, bool tombstone, string asq);

        void DeleteTree();
    }
}
