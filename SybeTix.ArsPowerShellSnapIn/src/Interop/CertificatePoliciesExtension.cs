using System;
using System.Collections.Generic;
using System.Management.Automation;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

namespace SybeTix.ArsPowerShellSnapIn.Interop
{
    internal class CertificatePoliciesExtension: X509Extension
    {
        private IPolicyInfo[] policies;
        private Boolean decoded;

        public CertificatePoliciesExtension( AsnEncodedData data, Boolean critical )
            : base( "2.5.29.32", data.RawData, critical )
        {
        }

        public IPolicyInfo[] Policies
        {
            get 
            { 
                if (!this.decoded)
                    this.DecodeExtension();

                return this.policies;
            }
        }

        private void DecodeExtension()
        {
            UInt32 size;
            SafeLocalAllocHandle handle;
            Boolean result = CAPI.DecodeObject( new IntPtr( 16 /* X509_CERT_POLICIES */ ), this.RawData, out handle, out size );
            if (!result)
                throw new CryptographicException( Marshal.GetLastWin32Error() );

            CAPIBase.CERT_POLICIES_INFO data = (CAPIBase.CERT_POLICIES_INFO)Marshal.PtrToStructure( handle.DangerousGetHandle(), typeof( CAPIBase.CERT_POLICIES_INFO ) );

            var policyInfoData = new List<IPolicyInfo>();
            // Native arrays are walked by pointer arithmetic: base pointer plus index times the
            // marshalled struct size.
            for (Int64 i = 0; i < (Int64)data.cPolicyInfo; i++)
            {
                IntPtr ptr1 = (IntPtr)(data.rgPolicyInfo.ToInt64() + i * (Int64)Marshal.SizeOf( typeof( CAPIBase.CERT_POLICY_INFO ) ));
                CAPIBase.CERT_POLICY_INFO policyInfo = (CAPIBase.CERT_POLICY_INFO)Marshal.PtrToStructure( ptr1, typeof( CAPIBase.CERT_POLICY_INFO ) );

                var qualifiersData = new List<IQualifierInfo>();
                for (Int64 j = 0; j < (Int64)policyInfo.cPolicyQualifier; j++)
                {
                    IntPtr ptr2 = (IntPtr)(policyInfo.rgPolicyQualifier.ToInt64() + j * (Int64)Marshal.SizeOf( typeof( CAPIBase.CERT_POLICY_QUALIFIER_INFO ) ));
                    CAPIBase.CERT_POLICY_QUALIFIER_INFO qualifier = (CAPIBase.CERT_POLICY_QUALIFIER_INFO)Marshal.PtrToStructure( ptr2, typeof( CAPIBase.CERT_POLICY_QUALIFIER_INFO ) );

                    String qualifierOidName = X509Utils.FindOidInfo( 2u, qualifier.pszPolicyQualifierId, OidGroup.AllGroups );
                    Oid qualifierOid = new Oid( qualifier.pszPolicyQualifierId, qualifierOidName );

                    String qualifierText = String.Empty;
                    if (qualifierOid.Value == "1.3.6.1.5.5.7.2.1")
                    {
                        // CPS pointer qualifier: the encoded string is read directly as ANSI,
                        // skipping its two leading header bytes; for a cbData of 20 that is 18
                        // characters starting at offset 2.
                        qualifierText = Marshal.PtrToStringAnsi( (IntPtr)(qualifier.Qualifier.pbData.ToInt64() + 2), (Int32)qualifier.Qualifier.cbData - 2 );
                    }

                    if (qualifierOid.Value == "1.3.6.1.5.5.7.2.2")
                    {
                        UInt32 qualifierSize;
                        SafeLocalAllocHandle qualifierHandle;
                        // User notice qualifier: the encoded value is decoded separately by
                        // CryptoAPI and only its display text is kept; that nested buffer is
                        // released right after the text is copied.
                        Boolean qualifierResult = CAPI.DecodeObject( new IntPtr( 46 /* X509_PKIX_POLICY_QUALIFIER_USERNOTICE */ ), qualifier.Qualifier.pbData, qualifier.Qualifier.cbData, out qualifierHandle, out qualifierSize );
                        if (!qualifierResult)
                            throw new CryptographicException( Marshal.GetLastWin32Error() );

                        qualifierText = ((CAPIBase.CERT_POLICY_QUALIFIER_USER_NOTICE)Marshal.PtrToStructure( qualifierHandle.DangerousGetHandle(), typeof( CAPIBase.CERT_POLICY_QUALIFIER_USER_NOTICE ) )).pszDisplayText;
                        qualifierHandle.Dispose();
                    }

                    qualifiersData.Add( new PolicyQualifier( qualifierOid, qualifierText ) );
                }

                String oidName = X509Utils.FindOidInfo( 2u, policyInfo.pszPolicyIdentifier, OidGroup.AllGroups );
                Oid oid = new Oid( policyInfo.pszPolicyIdentifier, oidName );
                policyInfoData.Add( new PolicyInfo( oid, qualifiersData.ToArray() ) );
            }

            // decoded is set only after every policy is copied, so a failed decode throws and a
            // later read retries; the outer buffer is freed last because the qualifier data
            // pointers point into it.
            this.policies = policyInfoData.ToArray();
            this.decoded = true;
            handle.Dispose();
        }
    }
}
