using System;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

namespace SybeTix.ArsPowerShellSnapIn.Interop {
    /// <summary>
    /// Holds the minimum base CRL number a delta CRL applies to, decoded lazily from the raw
    /// extension value.
    /// </summary>
    internal class DeltaCrlExtension : X509Extension {
        /// <summary>
        /// Contains minimum base CRL number.
        /// </summary>
        private int number;

        /// <summary>
        /// Indicates whether the extension has been decoded.
        /// </summary>
        private bool decoded = false;

        /// <summary>
        /// Initializes a new instance of the DeltaCrlExtension class. 
        /// </summary>
        /// <param name="data">
        /// An AsnEncodedData object carrying the encoded extension data.
        /// </param>
        /// <param name="critical">
        /// A System.Boolean value indicating whether the extension should be 
        /// considered "critical".
        /// </param>
        public DeltaCrlExtension(AsnEncodedData data, bool critical) :
            base(data.Oid, data.RawData, critical) { }

        /// <summary>
        /// Gets minimum base CRL number.
        /// </summary>
        /// <value>
        /// An integer value specifying the minimum base CRL number.
        /// </value>
        public int Number {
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
            // The flag is set after the decode, so a failed decode is retried on the next access.
            this.number = X509Utils.DecodeInteger(this.RawData);
            this.decoded = true;
        }
    }
}
