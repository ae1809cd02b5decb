using System;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

namespace SybeTix.ArsPowerShellSnapIn.Interop {
    /// <summary>
    /// Represents Crl reason extension.
    /// </summary>
    internal class CrlReasonExtension : X509Extension {
        /// <summary>
        /// Contains reason.
        /// </summary>
        private string reason;

        /// <summary>
        /// Indicates whether the extension has been decoded.
        /// </summary>
        private bool decoded = false;

        /// <summary>
        /// Initializes a new instance of the CrlReasonExtension class. 
        /// </summary>
        /// <param name="data">
        /// An AsnEncodedData object carrying the encoded extension data.
        /// </param>
        /// <param name="critical">
        /// A System.Boolean value indicating whether the extension should be 
        /// considered "critical".
        /// </param>
        public CrlReasonExtension(AsnEncodedData data, bool critical) :
            base(data.Oid, data.RawData, critical) { }

        /// <summary>
        /// Gets reason.
        /// </summary>
        /// <value>
        /// A formatted string describing the revocation reason.
        /// </value>
        public string Reason {
            // The reason is a display string produced by CryptoAPI formatting, not a numeric
            // reason code, so callers should not parse it.
            get {
                if (!this.decoded)
                    this.DecodeExtension();
                return this.reason;
            }
        }

        /// <summary>
        /// Decodes the extension.
        /// </summary>
        private void DecodeExtension() {
            // Formatting is keyed to the reason-code OID rather than this extension's own Oid, so
            // the raw data is always rendered as a CRL reason.
            this.reason = CAPI.CryptFormatObject(
                CAPIBase.X509_ASN_ENCODING,
                0,
                CAPIBase.szOID_CRL_REASON_CODE,
                this.RawData);
            this.decoded = true;
        }
    }
}
