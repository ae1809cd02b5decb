using System;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

namespace SybeTix.ArsPowerShellSnapIn.Interop {
    /// <summary>
    /// Represents CRL number extension.
    /// </summary>
    internal class CrlNumberExtension : X509Extension {
        /// <summary>
        /// Contains CRL number.
        /// </summary>
        private int number;

        /// <summary>
        /// Indicates whether the extension has been decoded.
        /// </summary>
        private bool decoded = false;

        /// <summary>
        /// Initializes a new instance of the CrlNumberExtension class. 
        /// </summary>
        /// <param name="data">
        /// An AsnEncodedData object carrying the encoded extension data.
        /// </param>
        /// <param name="critical">
        /// A System.Boolean value indicating whether the extension should be 
        /// considered "critical".
        /// </param>
        public CrlNumberExtension(AsnEncodedData data, bool critical) :
            base(data.Oid, data.RawData, critical) { }

        /// <summary>
        /// Gets CRL number.
        /// </summary>
        /// <value>
        /// An integer value specifying the number of this base CRL or Delta-CRL.
        /// </value>
        public int Number {
            // Decoded once on first access and cached; the number is held as an int, so it is
            // limited to the Int32 range.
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
            // The flag is set only after a successful decode, so any failure will repeat on the
            // next read.
            this.number = X509Utils.DecodeInteger(this.RawData);
            this.decoded = true;
        }
    }
}
