/*
 * Immutable record of one revoked certificate in a CRL: its serial number, the revocation reason
 * as text and the revocation date, exposed through read-only properties.
 */
using System;

namespace SybeTix.ArsPowerShellSnapIn.Interop
{
    internal class CRLEntry: ICRLEntry
    {
        private readonly String serialNumber;
        private readonly String reason;
        private readonly DateTime revocationDate;

        public CRLEntry( String serialNumber, String reason, DateTime revocationDate )
        {
            this.serialNumber = serialNumber;
            this.revocationDate = revocationDate;
            this.reason = reason;
        }

        public String SerialNumber
        {
            get { return this.serialNumber; }
        }

        public String Reason
        {
            get { return this.reason; }
        }

        public DateTime RevocationDate
        {
            get { return this.revocationDate; }
        }
    }
}
