using System;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

namespace SybeTix.ArsPowerShellSnapIn.Interop {
    /// <summary>
    /// Represents next Delta-CRL publication extension.
    /// </summary>
    internal class CrlNextPublishExtension : X509Extension {
        /// <summary>
        /// Contains the value of this extension.
        /// </summary>
        private DateTime nextPublish;

        /// <summary>
        /// Indicates whether the extension has been decoded.
        /// </summary>
        private bool decoded = false;

        /// <summary>
        /// Initializes a new instance of the CrlNextPublishExtension class. 
        /// </summary>
        /// <param name="data">
        /// An AsnEncodedData object carrying the encoded extension data.
        /// </param>
        /// <param name="critical">
        /// A System.Boolean value indicating whether the extension should be 
        /// considered "critical".
        /// </param>
        public CrlNextPublishExtension(AsnEncodedData data, bool critical) :
            base(data.Oid, data.RawData, critical) { }

        /// <summary>
        /// Gets a valid future time when the Delta-CRL will be published.
        /// </summary>
        /// <value>
        /// The date and time when Delta-CRL can be expected.
        /// </value>
        public DateTime NextPublish {
            // Decoded once and cached; a decode failure propagates from this getter, and a later
            // read tries again.
            get {
                if (!this.decoded)
                    this.DecodeExtension();
                return this.nextPublish;
            }
        }

        /// <summary>
        /// Decodes the extension.
        /// </summary>
        private void DecodeExtension() {
            // The raw extension value is read as an encoded time. The flag follows the assignment,
            // so a throw from decoding leaves the value unset and the next read retries.
            this.nextPublish = X509Utils.DecodeDateTime(this.RawData);
            this.decoded = true;
        }
    }
}
