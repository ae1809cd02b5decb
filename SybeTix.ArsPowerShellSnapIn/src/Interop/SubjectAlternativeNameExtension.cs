/*
 * Exposes the subject alternative name extension as an array of alternative names. They are
 * decoded by X509Utils.DecodeAlternativeNames on the first read of AlternativeNames and cached
 * afterwards. decoded is set only after that call returns, so if it throws the next read tries
 * again.
 */
using System;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

namespace SybeTix.ArsPowerShellSnapIn.Interop
{
    internal class SubjectAlternativeNameExtension: X509Extension
    {
        private Boolean decoded;
        private IAlternativeName[] alternativeNames;

        public SubjectAlternativeNameExtension( AsnEncodedData data, Boolean critical )
            : base( data.Oid, data.RawData, critical )
        {
        }

        public IAlternativeName[] AlternativeNames
        {
            get 
            { 
                if (!this.decoded)
                    this.DecodeExtension();

                return this.alternativeNames;
            }
        }

        private void DecodeExtension()
        {
            this.alternativeNames = X509Utils.DecodeAlternativeNames( this.RawData );
            this.decoded = true;
        }
    }
}
