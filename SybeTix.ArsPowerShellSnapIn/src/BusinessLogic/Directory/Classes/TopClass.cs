/*
 * Exposes one directory object's attributes as typed properties and manages its email address
 * policy flag. Single-valued attributes are read from, and in two places written to, the shared
 * attribute cache supplied at construction. Group membership is streamed lazily through the
 * multi-value reader, keyed by the object's distinguished name. Every SMTP, X.400 and other
 * primary-address property re-reads and re-parses the proxyAddresses value on each access, through
 * one parser per instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SybeTix.ArsPowerShellSnapIn.Utility;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services;
using System.Security.Cryptography.X509Certificates;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.Services;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Operations;
using System.Linq.Expressions;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.Classes
{
    /// <summary>
    /// Represents a directory object in a domain.
    /// </summary>
    public class TopClass : CommonProperties, ITopClass
    {
        #region Construction
        /// <summary>
        /// Holds no state of its own: the cache and reader go to the base class, which supplies the
        /// Cache and Reader members every property below uses.
        /// </summary>
        public TopClass( IObjectCache cache, IMultiValueAttributeReader reader )
            : base( cache, reader )
        {
        }
        #endregion


        #region Group information

        public virtual IEnumerable<string> MemberOf
        {
            get
            {
                // Because this getter is an iterator, nothing is read until the sequence is
                // enumerated, and each enumeration starts a new read; the using block disposes the
                // reader's enumerator when the loop ends or the caller stops early.
                using (var enumerator = Reader.ReadDirect(Cache.Path.DN.ToString(), "memberOf", 100))
                {
                    // A value that is not a string comes out as null rather than throwing, because
                    // of the as cast.
                    foreach (var value in enumerator)
                        yield return value as string;
                }
            }
        }

        public virtual IEnumerable<string> NestedMemberOf
        {
            get
            {
                // Same lazy, disposing pattern as MemberOf, but through the reader's nested
                // lookup.
                using (var enumerator = Reader.ReadNested(Cache.Path.DN.ToString(), "memberOf", 100))
                {
                    foreach (var value in enumerator)
                        yield return value as string;
                }
            }
        }
        public virtual IEnumerable<string> AllMemberOf
        {

            get
            {
                // Same lazy, disposing pattern as MemberOf, but through the reader's combined
                // lookup.
                using (var enumerator = Reader.ReadAll(Cache.Path.DN.ToString(), "memberOf",
                    100))
                {
                    foreach (var value in enumerator)
                        yield return value as string;
                }
            }
        }

        #endregion

        #region Exchange-related information and operations

        /// <summary>
        /// Returns the object's directory-replicated email addresses.
        /// </summary>
        public IEnumerable<string> ProxyAddresses
        {
            get
            {
                object attrValue = Cache.GetAttributeValue( "proxyAddresses" );
                // A missing attribute yields an empty array, so callers can enumerate without a
                // null check.
                if( attrValue == null )
                    return new string[ 0 ];

                // The converted value must be an object[] whose elements are all strings; the
                // query casts each element as it is enumerated, so a non-string throws
                // InvalidCastException only at that point.
                return (from string value in (object[])QConvert.ToArray(attrValue) select value);
            }
        }

        #endregion

        #region Audit-related information

        public DateTime CreatedAt
        {
            get
            {
                object attrValue = Cache.GetAttributeValue( "whenCreated" );
                // A missing value yields DateTime.MinValue, which is returned without local-time
                // conversion.
                if( attrValue == null )
                    return default( DateTime );

                // ToLocalTime treats a value whose Kind is Unspecified as UTC, so the shift
                // applies unless the stored value is already Local.
                return ((DateTime)attrValue).ToLocalTime();
            }
        }

        public DateTime ChangedAt
        {
            get
            {
                object attrValue = Cache.GetAttributeValue( "whenChanged" );
                if( attrValue == null )
                    return default( DateTime );

                return ((DateTime)attrValue).ToLocalTime();
            }
        }

        #endregion

        #region Some standard AD properties

        public string Description
        {
            get { return Cache.GetAttributeValue( "description" ) as string; }
        }

        public string DisplayName
        {
            get { return Cache.GetAttributeValue( "displayName" ) as string; }
        }

        public string LastKnownParent
        {
            get { return Cache.GetAttributeValue( "lastKnownParent" ) as string; }
        }

        public string WebPage
        {
            get { return Cache.GetAttributeValue( "wWWHomePage" ) as string; }
            // Writes go to the cache, so later reads of WebPage on this object see the new value.
            set { Cache.SetAttributeValue( "wWWHomePage", value ); }
        }

        public bool IsDeleted
        {
            get
            {
                object val = Cache.GetAttributeValue( "isDeleted" );
                // An absent flag counts as false; a present value that is not a bool throws
                // InvalidCastException when unboxed.
                if( val == null )
                    return false;

                return (bool)val;
            }
        }

        public bool IsRecycled
        {
            get
            {
                object val = Cache.GetAttributeValue( "isRecycled" );
                if( val == null )
                    return false;

                return (bool)val;
            }
        }

        #endregion

        #region Tags
        
        /// <summary>
        /// Returns an enumerable of keywords.
        /// </summary>
        public virtual IEnumerable<string> Keywords
        {
            // Base default of no keywords; subclasses override to supply real tags.
            get { return new string[ 0 ]; }
        }

        #endregion

        #region Management history
        
        public virtual string OperationID
        {
            // Defaults meaning no tracked operation; subclasses with management history override
            // both members.
            get { return null; }
        }

        public virtual OperationStatus OperationStatus
        {
            get { return OperationStatus.Unknown; }
        }

        #endregion

        public string ManagedBy
        {
            // Unlike Description, this is a direct cast, so a non-string value throws instead of
            // yielding null.
            get { return ( string ) Cache.GetAttributeValue( "managedBy" ); }
        }

        #region EmailAddressPolicy

        private const string EmailAddressPolicyGuid = "{26491CFC-9E50-4857-861B-0CB8DF22B5D7}";

        /// <summary>
        /// The early return relies on EmailAddressPolicyEnabled, so calling this when the policy is
        /// already enabled leaves both attributes untouched.
        /// </summary>
        public virtual void EnableEmailAddressPolicy()
        {
            if (EmailAddressPolicyEnabled)
                return;

            // The exclusion is cleared before the inclusion is set, so the two attributes end up
            // with the policy marker only in the included one.
            Cache.SetAttributeValue( "msExchPoliciesExcluded", null );
            Cache.SetAttributeValue( "msExchPoliciesIncluded", EmailAddressPolicyGuid );
        }

        public virtual void DisableEmailAddressPolicy()
        {
            // Example: with msExchPoliciesIncluded null, Enabled is false and this returns without
            // writing msExchPoliciesExcluded at all.
            if (!EmailAddressPolicyEnabled)
                return;

            Cache.SetAttributeValue( "msExchPoliciesIncluded", null );
            Cache.SetAttributeValue( "msExchPoliciesExcluded", EmailAddressPolicyGuid );
        }

        public virtual bool EmailAddressPolicyEnabled
        {
            get
            {
                // Only the included attribute decides the state; any non-null value counts as
                // enabled, whatever msExchPoliciesExcluded holds.
                object attrValue = Cache.GetAttributeValue( "msExchPoliciesIncluded" );
                return attrValue != null;
            }
        }

        private IEnumerable<IProxyAddress> ParsedProxyAddresses
        {
            get
            {
                // Nothing is cached here, so every Primary* property parses the current attribute
                // value afresh on each access.
                return proxyAddressParser.FromAttributeValue
                    (Cache.GetAttributeValue("proxyAddresses"));
            }
        }

        public string PrimarySMTPAddress
        {
            get
            {
                // FirstOrDefault returns null when no parsed address is both SMTP and marked
                // primary; if several are, the first in parse order wins.
                return ParsedProxyAddresses.Where(addr => addr.Type == ProxyAddressType.SMTP && addr.Primary)
                    .Select(addr => addr.Address).FirstOrDefault();
            }
        }

        public string PrimarySMTPAddressPrefix
        {
            get
            {
                // Same filter as PrimarySMTPAddress, but returns the parsed prefix part of the
                // same address.
                return ParsedProxyAddresses.Where(addr => addr.Type == ProxyAddressType.SMTP && addr.Primary)
                    .Select(addr => addr.SmtpPrefix).FirstOrDefault();
            }
        }

        public string PrimarySMTPAddressSuffix
        {
            get
            {
                // Same filter again, returning the suffix part; all three can be null together
                // when there is no primary SMTP entry.
                return ParsedProxyAddresses.Where(addr => addr.Type == ProxyAddressType.SMTP && addr.Primary)
                    .Select(addr => addr.SmtpSuffix).FirstOrDefault();
            }
        }

        public string PrimaryX400Address
        {
            get
            {
                // Each of the following properties applies the same primary-only filter with a
                // different address type and returns null when none matches.
                return ParsedProxyAddresses.Where(addr => addr.Type == ProxyAddressType.X400 && addr.Primary)
                    .Select(addr => addr.Address).FirstOrDefault();
            }
        }

        public string PrimaryMSMailAddress
        {
            get
            {
                return ParsedProxyAddresses.Where(addr => addr.Type == ProxyAddressType.MS && addr.Primary)
                    .Select(addr => addr.Address).FirstOrDefault();
            }
        }

        public string PrimaryCCMailAddress
        {
            get
            {
                return ParsedProxyAddresses.Where(addr => addr.Type == ProxyAddressType.CCMAIL && addr.Primary)
                    .Select(addr => addr.Address).FirstOrDefault();
            }
        }

        public string PrimaryMacMailAddress
        {
            get
            {
                // Filters on ProxyAddressType.MSA, the type this property maps to.
                return ParsedProxyAddresses.Where(addr => addr.Type == ProxyAddressType.MSA && addr.Primary)
                    .Select(addr => addr.Address).FirstOrDefault();
            }
        }

        public string PrimaryLotusNotesAddress
        {
            get
            {
                return ParsedProxyAddresses.Where(addr => addr.Type == ProxyAddressType.NOTES && addr.Primary)
                    .Select(addr => addr.Address).FirstOrDefault();
            }
        }

        public string PrimaryGroupWiseAddress
        {
            get
            {
                return ParsedProxyAddresses.Where(addr => addr.Type == ProxyAddressType.GWISE && addr.Primary)
                    .Select(addr => addr.Address).FirstOrDefault();
            }
        }

        /// <summary>
        /// Initialized before the constructor body runs, so the parser is ready for any property
        /// called right after construction.
        /// </summary>
        private readonly IProxyAddressParser proxyAddressParser = new ProxyAddressParser();

        #endregion
    }
}
