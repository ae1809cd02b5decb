/*
 * Exposes the Authority Information Access extension as an array of access descriptions, decoding
 * the raw bytes through CryptoAPI on the first read of AIA. Decoding copies each native entry into
 * managed objects, looking up the access method's friendly name and decoding the location as an
 * alternative name. The decoded flag is set only after the loop completes, so a failed decode
 * throws a CryptographicException and a later read tries again.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

namespace SybeTix.ArsPowerShellSnapIn.Interop
{
    internal class AuthorityInformationAccessExtension: X509Extension
    {
        private Boolean decoded;
        private IAccessDescription[] authorityInfoAccess;

        public AuthorityInformationAccessExtension( AsnEncodedData data, Boolean critical )
            : base( data.Oid, data.RawData, critical )
        {
        }

        public IAccessDescription[] AIA
        {
            get 
            { 
                if (!this.decoded)
                    this.DecodeExtension();

                return this.authorityInfoAccess;
            }
        }

        private void DecodeExtension()
        {
            UInt32 size;
            SafeLocalAllocHandle handle;
            Boolean result = CAPI.DecodeObject( new IntPtr( 32 /* X509_AUTHORITY_INFO_ACCESS */ ), this.RawData, out handle, out size );
            if (!result)
                throw new CryptographicException( Marshal.GetLastWin32Error() );

            CAPIBase.CERT_AUTHORITY_INFO_ACCESS data = (CAPIBase.CERT_AUTHORITY_INFO_ACCESS)Marshal.PtrToStructure( handle.DangerousGetHandle(), typeof( CAPIBase.CERT_AUTHORITY_INFO_ACCESS ) );

            List<IAccessDescription> infoData = new List<IAccessDescription>();
            // Native entries form a contiguous array; each address is the base pointer plus index
            // times the marshalled struct size.
            for (Int64 i = 0; i < (Int64)data.cAccDescr; i++)
            {
                IntPtr ptr = new IntPtr( data.rgAccDescr.ToInt64() + i * Marshal.SizeOf( typeof( CAPIBase.CERT_ACCESS_DESCRIPTION ) ) );

                CAPIBase.CERT_ACCESS_DESCRIPTION element = (CAPIBase.CERT_ACCESS_DESCRIPTION)Marshal.PtrToStructure( ptr, typeof( CAPIBase.CERT_ACCESS_DESCRIPTION ) );

                String oidValue = element.pszAccessMethod;
                String oidName = X509Utils.FindOidInfo( 2u, oidValue, OidGroup.AllGroups );
                IAlternativeName alternativeName = X509Utils.DecodeAlternativeNameEntry( ref element.AccessLocation );

                infoData.Add( new AccessDescription( new Oid( oidValue, oidName ), alternativeName ) );
            }

            this.authorityInfoAccess = infoData.ToArray();
            this.decoded = true;
            // Freed only after every entry is copied, because the marshalled structs point into
            // this buffer.
            handle.Dispose();
        }
    }
}
