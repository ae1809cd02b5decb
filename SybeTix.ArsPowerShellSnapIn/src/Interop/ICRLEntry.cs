/*
 * One revoked entry in a CRL: serial number, reason text and revocation date.
 */
using System;

namespace SybeTix.ArsPowerShellSnapIn.Interop
{
    public interface ICRLEntry
    {
        string SerialNumber { get; }
        string Reason { get; }
        DateTime RevocationDate { get; }
    }
}
