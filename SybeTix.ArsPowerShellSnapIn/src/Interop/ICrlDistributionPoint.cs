/*
 * A CRL distribution point, given as arrays of alternative names for the point and for its issuer.
 */
namespace SybeTix.ArsPowerShellSnapIn.Interop
{
    public interface ICrlDistributionPoint
    {
        IAlternativeName[] DistributionPointName { get; }
        IAlternativeName[] IssuerName { get; }
    }
}
