/*
 * Immutable pair of alternative-name arrays describing one CRL distribution point: the names where
 * the CRL is located and the names of its CRL issuer, returned as stored.
 */
namespace SybeTix.ArsPowerShellSnapIn.Interop
{
    internal class CrlDistrPoint: ICrlDistributionPoint
    {
        private readonly IAlternativeName[] distrPointName;
        private readonly IAlternativeName[] issuerName;

        public CrlDistrPoint( IAlternativeName[] distrPointName, IAlternativeName[] issuerName )
        {
            this.distrPointName = distrPointName;
            this.issuerName = issuerName;
        }

        public IAlternativeName[] DistributionPointName
        {
            get { return this.distrPointName; }   
        }

        public IAlternativeName[] IssuerName
        {
            get { return this.issuerName; }   
        }
    }
}
