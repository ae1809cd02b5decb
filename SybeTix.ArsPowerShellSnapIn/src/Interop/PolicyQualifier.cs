/*
 * Immutable pairing of a policy qualifier OID with its text; the text is empty for qualifier kinds
 * the certificate policies decoder does not read.
 */
using System;
using System.Security.Cryptography;

namespace SybeTix.ArsPowerShellSnapIn.Interop
{
    internal class PolicyQualifier: IQualifierInfo
    {
        private readonly Oid oid;
        private readonly String qualifier;

        public PolicyQualifier( Oid oid, String qualifier )
        {
            this.oid = oid;
            this.qualifier = qualifier;
        }

        public Oid QualifierOid
        {
            get { return this.oid; }
        }

        public String QualifierValue
        {
            get { return this.qualifier; }
        }
    }
}
