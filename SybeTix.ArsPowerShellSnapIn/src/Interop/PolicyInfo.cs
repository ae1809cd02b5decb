/*
 * Immutable pairing of a certificate policy OID with its decoded qualifiers, created by the
 * certificate policies decoder for each policy entry it reads.
 */
using System.Security.Cryptography;

namespace SybeTix.ArsPowerShellSnapIn.Interop
{
    internal class PolicyInfo: IPolicyInfo
    {
        private readonly Oid oid;
        private readonly IQualifierInfo[] qualifiers;

        public PolicyInfo( Oid policyOid, IQualifierInfo[] qualifiers )
        {
            this.oid = policyOid;
            this.qualifiers = qualifiers;
        }

        public Oid PolicyOid
        {
            get { return this.oid; }
        }

        public IQualifierInfo[] Qualifiers
        {
            get { return this.qualifiers; }
        }
    }
}
