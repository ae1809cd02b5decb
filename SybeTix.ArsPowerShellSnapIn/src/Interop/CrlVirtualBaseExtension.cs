using System;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

namespace SybeTix.ArsPowerShellSnapIn.Interop {
    /// <summary>
    /// Represents Crl virtual base extension.
    /// </summary>
    internal class CrlVirtualBaseExtension : X509Extension {
        /// <summary>
        /// Contains either this or minimum base CRL number.
        /// </summary>
        private int number;

        /// <summary>
        /// Indicates whether the extension has been decoded.
        /// </summary>
        private bool decoded = false;

        /// <summary>
        /// Initializes a new instance of the CrlVirtualBaseExtension class. 
        /// </summary>
        /// <param name="data">
        /// An AsnEncodedData object carrying the encoded extension data.
        /// </param>
        /// <param name="critical">
        /// A System.Boolean value indicating whether the extension should be 
        /// considered "critical".
        /// </param>
        public CrlVirtualBaseExtension(AsnEncodedData data, bool critical) :
            base(data.Oid, data.RawData, critical) { }

        /// <summary>
        /// Gets the CRL number.
        /// </summary>
        /// <value>
        /// An integer value specifying the number of this base CRL or Delta-CRL.
        /// </value>
        public int Number {
            // Decoded once and cached after the first successful read, with the value kept in the
            // Int32 range.
            get {
                if (!this.decoded)
                    this.DecodeExtension();
                return this.number;
            }
        }

        /// <summary>
        /// Decodes the extension.
        /// </summary>
        private void DecodeExtension() {
            // Uses the same integer decoding as the CRL number extension; the flag is set only
            // after it succeeds.
            this.number = X509Utils.DecodeInteger(this.RawData);
            this.decoded = true;
        }
    }
}
