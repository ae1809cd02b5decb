/*
 * Immutable pair of an access method OID and the alternative name giving its location, built by
 * the Authority Information Access decoder for each entry it reads.
 */
using System.Security.Cryptography;

namespace SybeTix.ArsPowerShellSnapIn.Interop
{
    internal class AccessDescription: IAccessDescription
    {
        private readonly Oid accessMethod;
        private readonly IAlternativeName accessLocation;

        public AccessDescription( Oid accessMethod, IAlternativeName accessLocation )
        {
            this.accessMethod = accessMethod;
            this.accessLocation = accessLocation;
        }

        public Oid AccessMethod
        {
            get { return this.accessMethod; }
        }

        public IAlternativeName AccessLocation
        {
            get { return this.accessLocation; }
        }
    }
}
