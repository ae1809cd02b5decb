using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

namespace SybeTix.ArsPowerShellSnapIn.Interop {
    // interop CRL distribution point extension
    internal class CrlDistributionPointExtension : X509Extension {
        /// <summary>
        /// Contains the sequence of distribution points.
        /// </summary>
        private ICrlDistributionPoint[] distributionPoints = null;

        /// <summary>
        /// Indicates whether the extension has been decoded.
        /// </summary>
        private bool decoded = false;

        /// <summary>
        /// Initializes a new instance of the CrlDistributionPointExtension class. 
        /// </summary>
        /// <param name="data">
        /// An AsnEncodedData object carrying the encoded extension data.
        /// </param>
        /// <param name="critical">
        /// A System.Boolean value indicating whether the extension should be 
        /// considered "critical".
        /// </param>
        public CrlDistributionPointExtension(AsnEncodedData data, bool critical) :
            base(CAPIBase.szOID_CRL_DIST_POINTS, data.RawData, critical) { }

        /// <summary>
        /// Gets a sequence of certificate revocation list distribution points.
        /// </summary>
        /// <value>
        /// Specifies the list of distribution points that can be used 
        /// to obtain a CRL issued by the certificate's issuer.
        /// </value>
        public ICrlDistributionPoint[] DistributionPoints {
            // Decoding is deferred until first read, so constructing the extension never fails on
            // bad data; a decode error surfaces here as a CryptographicException instead.
            get {
                if (!this.decoded)
                    this.DecodeExtension();
                return this.distributionPoints;
            }
        }

        /// <summary>
        /// Decodes the extension.
        /// </summary>
        private void DecodeExtension() {
            // decode the raw data as X509_CRL_DIST_POINTS
            uint bufferSize;
            SafeLocalAllocHandle pStruct;
            // The numeric struct type is passed as a pointer-sized value rather than an OID
            // string. On failure the native error code is read right away, before any other
            // interop call can overwrite it.
            bool success = CAPI.DecodeObject(
                new IntPtr(35), this.RawData, out pStruct, out bufferSize);

            if (!success)
                throw new CryptographicException(Marshal.GetLastWin32Error());

            // marshal the data into a CRL_DIST_POINTS_INFO struct
            CAPIBase.CRL_DIST_POINTS_INFO dpsInfo = (CAPIBase.CRL_DIST_POINTS_INFO)
                Marshal.PtrToStructure(pStruct.DangerousGetHandle(), typeof(CAPIBase.CRL_DIST_POINTS_INFO));

            List<ICrlDistributionPoint> distPoints = new List<ICrlDistributionPoint>();

            // get all crl distribution points
            for (int i = 0; i < dpsInfo.cDistPoint; i++) {
                // Entries are laid out back to back, so entry i sits at base + i *
                // sizeof(CRL_DIST_POINT); for example, with a 40-byte struct, entry 2 starts 80
                // bytes past rgDistPoint.
                IntPtr pDp = new IntPtr(dpsInfo.rgDistPoint.ToInt64() + (i * Marshal.SizeOf(typeof(CAPIBase.CRL_DIST_POINT))));
                CAPIBase.CRL_DIST_POINT dp = (CAPIBase.CRL_DIST_POINT)Marshal.PtrToStructure(pDp, typeof(CAPIBase.CRL_DIST_POINT));

                // Both name sets are copied into managed objects here, while the native buffer is
                // still alive; they must not be read after pStruct is disposed.
                IAlternativeName[] fullNames = X509Utils.DecodeAlternativeNames(ref dp.DistPointName.FullName);
                IAlternativeName[] issuer = X509Utils.DecodeAlternativeNames(ref dp.CRLIssuer);

                distPoints.Add(new CrlDistrPoint(fullNames, issuer));
            }

            // set member variables
            this.distributionPoints = distPoints.ToArray();
            // The flag is set only after the array is complete, so a throw partway leaves the
            // extension undecoded and the next read retries the decode.
            this.decoded = true;

            // free the memory
            pStruct.Dispose();
        }
    }
}
