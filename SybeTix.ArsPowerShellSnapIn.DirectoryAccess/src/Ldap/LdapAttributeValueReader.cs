/*
 * Converts the raw values of an LDAP DirectoryAttribute into typed objects. It looks up the
 * attribute's syntax in the directory schema and dispatches to a converter from a static syntax
 * table. Numeric, boolean and date syntaxes are read as strings and parsed, octet-string syntaxes
 * come back as byte arrays, and string syntaxes stay strings. A syntax that is not in the table
 * gives a null result instead of an array.
 */
using System;
using System.Collections.Generic;
using System.DirectoryServices.Protocols;
using System.Linq;
using SybeTix.ArsPowerShellSnapIn.Utility;

namespace SybeTix.ArsPowerShellSnapIn.DirectoryAccess.Ldap
{
    /// <summary>Reads LDAP attributes in a way compatible with DirectoryEntry.</summary>
    class LdapAttributeValueReader : ILdapAttributeValueReader
    {
        /// <summary>
        /// Source of attribute schema. GetValues queries it on every call; this class keeps no
        /// cache of the results.
        /// </summary>
        private readonly IDirectory directory;

        #region SyntaxMap & Converters

        // Schema SyntaxString -> value converter mapping table
        // This ensures that we convert LDAP data into the strongly-typed values
        readonly static Dictionary<string, Func<DirectoryAttribute, object[]>>
            SyntaxMap = new Dictionary<string, Func<DirectoryAttribute, object[]>>
            (StringComparer.InvariantCultureIgnoreCase)
        {
            {"AccessPointDN", GetStringValues},
            {"Boolean", GetBooleanValues},
            {"CaseExactString", GetStringValues},
            {"CaseIgnoreString", GetStringValues},
            {"DirectoryString", GetStringValues},
            {"DN", GetStringValues},
            {"DNWithBinary", GetStringValues},
            {"DNWithString", GetStringValues},
            {"Enumeration", GetInt32Values},
            {"GeneralizedTime", GetDateValues},
            {"IA5String", GetStringValues},
            {"Integer", GetInt32Values},
            {"Interval", GetLongValues},
            {"INTEGER8", GetLongValues},
            {"NTSecurityDescriptor", GetOctetStringValues},
            {"NumericString", GetStringValues},
            {
                "OctetString",
                GetOctetStringValues
            },
            {"OID", GetStringValues},
            {"ORName", GetStringValues},
            {"PresentationAddress", GetStringValues},
            {"ReplicaLink", GetStringValues},
            {"Sid", GetOctetStringValues},
            {"UTCTime", GetDateValues},
        };

        public LdapAttributeValueReader(IDirectory directory)
        {
            this.directory = directory;
        }

        /// <devdoc>
        /// This is the entry point that is called to get attribute values
        /// </devdoc>
        public object[] GetValues(DirectoryAttribute attribute)
        {
            // A range or option suffix is cut before the schema lookup, so "member;range=0-1499"
            // is looked up as "member". A name without ';' is used whole.
            int index = attribute.Name.IndexOf(';');
            string name = index == -1 ? attribute.Name : attribute.Name.Remove(index);

            var schema = directory.GetAttributeSchema(name);
            string syntax = schema.Syntax;

            Func<DirectoryAttribute, object[]> func;
            // Table keys compare without regard to case, so a schema syntax of "integer8" still
            // picks the long converter.
            if (SyntaxMap.TryGetValue(syntax, out func) == false)
            {
                return null; // unknown attribute type per the schema
            }

            return func(attribute);
        }

        private static object[] GetStringValues(DirectoryAttribute attribute)
        {
            return attribute.GetValues(typeof (string));
        }

        /// <summary>
        /// Each value is fetched as a string and parsed. An empty string becomes a null element
        /// rather than a number. Text that is not a valid Int32 makes int.Parse throw a
        /// FormatException or OverflowException, which fails the whole call.
        /// </summary>
        private static object[] GetInt32Values(DirectoryAttribute attribute)
        {
            return attribute.GetValues(typeof (string)).Select(v =>
            {
                var s = v as string;
                if (string.IsNullOrEmpty(s))
                    return null;

                return (object) int.Parse(s);
            }).ToArray();
        }

        private static object[] GetLongValues(DirectoryAttribute attribute)
        {
            return attribute.GetValues(typeof (string)).Select(v =>
            {
                var s = v as string;
                if (string.IsNullOrEmpty(s))
                    return null;

                return (object) long.Parse(s);
            }).ToArray();
        }
        /// <summary>
        /// bool.Parse accepts "TRUE" and "FALSE" in any letter case; any other non-empty text
        /// throws FormatException.
        /// </summary>
        private static object[] GetBooleanValues(DirectoryAttribute attribute)
        {
            return attribute.GetValues(typeof (string)).Select(v =>
            {
                var s = v as string;
                if (string.IsNullOrEmpty(s))
                    return null;

                return (object) bool.Parse(s);
            }).ToArray();
        }

        /// <summary>
        /// Serves both the GeneralizedTime and UTCTime syntaxes; each non-empty string goes through
        /// QConvert.FromGeneralizedTime.
        /// </summary>
        private static object[] GetDateValues(DirectoryAttribute attribute)
        {
            return attribute.GetValues(typeof (string)).Select(v =>
            {
                var s = v as string;
                if (string.IsNullOrEmpty(s))
                    return null;

                return (object) QConvert.FromGeneralizedTime(s);
            }).ToArray();
        }

        private static object[] GetOctetStringValues(DirectoryAttribute attribute)
        {
            // Requests the values as byte arrays; this converter serves the OctetString, Sid and
            // NTSecurityDescriptor syntaxes.
            return attribute.GetValues(typeof (byte[]));
        }
        #endregion
    }
}
