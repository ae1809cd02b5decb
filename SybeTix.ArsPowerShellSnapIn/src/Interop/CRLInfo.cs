/*
 * Immutable snapshot of a decoded certificate revocation list. The constructor stores every value
 * as given. The optional arguments (next publish time, base CRL number, CA certificate and key
 * indexes) stay null when the caller does not supply them. Only IssuedBy and ToShortString compute
 * anything; every other member returns its stored field.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;

namespace SybeTix.ArsPowerShellSnapIn.Interop
{
    internal class CRLInfo: ICRLInfo
    {
        private readonly CRLVersion version;
        private readonly Oid signatureAlgorithm;
        private readonly String issuer;
        private readonly Int32 number;
        /// <summary>
        /// Null unless the caller supplies it; the same holds for certIndex, keyIndex and
        /// nextPublish.
        /// </summary>
        private readonly Int32? baseNumber;
        private readonly UInt32? certIndex;
        private readonly UInt32? keyIndex;
        private readonly CRLType type;
        private readonly DateTime thisUpdate;
        private readonly DateTime nextUpdate;
        private readonly DateTime? nextPublish;
        /// <summary>
        /// Stored and returned as the same references the caller passed, so Entries and RawData
        /// reflect any later changes the caller makes to those objects.
        /// </summary>
        private readonly IEnumerable<ICRLEntry> entries;
        private readonly Byte[] rawData;

        public CRLInfo( CRLVersion version,
                        Oid signatureAlgorithm,
                        String issuer,
                        Int32 number,
                        CRLType type,
                        DateTime thisUpdate,
                        DateTime nextUpdate,
                        IEnumerable<ICRLEntry> entries,
                        Byte[] rawData,
                        DateTime? nextPublish = null,
                        Int32? baseNumber = null,
                        UInt32? certIndex = null,
                        UInt32? keyIndex = null )
        {
            this.version = version;
            this.keyIndex = keyIndex;
            this.certIndex = certIndex;
            this.baseNumber = baseNumber;
            this.nextPublish = nextPublish;
            this.rawData = rawData;
            this.entries = entries;
            this.nextUpdate = nextUpdate;
            this.thisUpdate = thisUpdate;
            this.type = type;
            this.number = number;
            this.issuer = issuer;
            this.signatureAlgorithm = signatureAlgorithm;
        }

        public CRLVersion Version 
        {
            get { return this.version; }
        }

        public Oid SignatureAlgorithm
        {
            get { return this.signatureAlgorithm; }
        }

        public String Issuer
        {
            get { return this.issuer; }
        }
        
        /// <summary>
        /// Recomputed on every read from the stored issuer distinguished name via
        /// DistinguishedName.GetName.
        /// </summary>
        public String IssuedBy
        {
            get { return Utility.DistinguishedName.GetName( this.issuer ); }
        }
        
        public Int32 Number
        {
            get { return this.number; }
        }

        public Int32? BaseNumber
        {
            get { return this.baseNumber; }
        }

        public UInt32? CertificateIndex
        {
            get { return this.certIndex; }
        }

        public UInt32? KeyIndex
        {
            get { return this.keyIndex; }
        }

        public CRLType Type
        {
            get { return this.type; }
        }
        
        public DateTime ThisUpdate
        {
            get { return this.thisUpdate; }
        }
        
        public DateTime NextUpdate
        {
            get { return this.nextUpdate; }
        }
        
        /// <summary>
        /// Null when not supplied to the constructor, unlike NextUpdate, which is always set.
        /// </summary>
        public DateTime? NextPublish
        {
            get { return this.nextPublish; }
        }

        public IEnumerable<ICRLEntry> Entries
        {
            get { return this.entries; }
        }

        /// <summary>
        /// Produces "[IssuedBy] &lt;name&gt;[EffectiveDate] &lt;short date of ThisUpdate&gt;" with
        /// no separator after the name; the date follows the current culture's short date format.
        /// </summary>
        public String ToShortString()
        {
            var result = new StringBuilder();
            result.Append( "[IssuedBy] " );
            result.Append( this.IssuedBy );
            result.Append( "[EffectiveDate] " );
            result.Append( this.ThisUpdate.ToShortDateString() );

            return result.ToString();
        }

        public Byte[] RawData
        {
            get { return this.rawData; }
        }
    }
}
