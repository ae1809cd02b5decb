/*
 * Decodes the CA version extension's integer into two 16-bit halves on the first read of either
 * property, then serves both from the cached fields.
 */
using System;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

namespace SybeTix.ArsPowerShellSnapIn.Interop
{
    internal class CAVersionExtension: X509Extension
    {
        private UInt32 certificateIndex;
        private UInt32 keyIndex;
        private Boolean decoded;

        public CAVersionExtension( AsnEncodedData data, Boolean critical )
            : base( data.Oid, data.RawData, critical )
        {
        }

        public UInt32 CertificateIndex
        {
            get 
            { 
                if (!this.decoded)
                    this.DecodeExtension();

                return this.certificateIndex;
            }
        }

        public UInt32 KeyIndex
        {
            get 
            { 
                if (!this.decoded)
                    this.DecodeExtension();

                return this.keyIndex;
            }
        }

        private void DecodeExtension()
        {
            Int32 value = X509Utils.DecodeInteger( this.RawData );
            // The high 16 bits are the key index and the low 16 bits the certificate index: a
            // value of 0x00020001 gives key index 2 and certificate index 1.
            this.keyIndex = (UInt32)(value & 0xFFFF0000) >> 16;
            this.certificateIndex = (UInt32)(value & 0xFFFF);
            this.decoded = true;
        }
    }
}
