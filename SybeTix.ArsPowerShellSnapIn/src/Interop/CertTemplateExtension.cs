/*
 * Reads the certificate template extension and exposes its template as an OID with a looked-up
 * friendly name. The raw bytes are decoded through CryptoAPI on the first read of Template. A
 * failed decode throws a CryptographicException and leaves decoded false, so the next read
 * retries.
 */
using System;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

namespace SybeTix.ArsPowerShellSnapIn.Interop
{
    internal class CertTemplateExtension: X509Extension
    {
        private Oid template;
        private Boolean decoded;

        public CertTemplateExtension( AsnEncodedData data, Boolean critical )
            : base( data.Oid, data.RawData, critical )
        {
        }

        public Oid Template
        {
            get 
            { 
                if (!this.decoded)
                    this.DecodeExtension();

                return this.template; 
            }
        }

        private void DecodeExtension()
        {
            UInt32 size;
            SafeLocalAllocHandle handle;
            Boolean result = CAPI.DecodeObject( new IntPtr( 64 /* X509_CERTIFICATE_TEMPLATE */ ), this.RawData, out handle, out size );
            if (!result)
                throw new CryptographicException( Marshal.GetLastWin32Error() );

            CAPIBase.CERT_TEMPLATE_EXT data = (CAPIBase.CERT_TEMPLATE_EXT)Marshal.PtrToStructure( handle.DangerousGetHandle(), typeof( CAPIBase.CERT_TEMPLATE_EXT ) );
            String name = X509Utils.FindOidInfo( 2u, data.pszObjId, OidGroup.AllGroups );
            this.template = new Oid( data.pszObjId, name );
            // Closed once the template OID and name have been copied out of the native buffer into
            // managed strings.
            handle.Close();

            this.decoded = true;
        }
    }
}
