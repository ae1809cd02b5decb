/*
 * Publishes or unpublishes a set of certificates to each container named in the config. For every
 * container it asks the factory for a location object, built from that container and the same
 * config, and hands the whole certificate sequence to it. Both methods return their input sequence
 * unchanged.
 */
using System.Collections.Generic;
using System.Linq;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.PKI.Publish
{
    internal class CertificatePublisher : ICertificatePublisher
    {
        private readonly IPublishLocationFactory locationFactory;

        public CertificatePublisher(IPublishLocationFactory locationFactory)
        {
            this.locationFactory = locationFactory;
        }

        IEnumerable<ICertificate> ICertificatePublisher.Publish(IEnumerable<ICertificate> certificates, IPublishConfig config)
        {
            // Locations are created lazily, one per container, as the loop runs.
            var publishLocations = config.Containers.Select(c => locationFactory.GetLocation(c, config));
            foreach (var publishLocation in publishLocations)
            {
                publishLocation.Publish(certificates);
            }
            return certificates;
        }

        IEnumerable<ICertificate> ICertificatePublisher.Unpublish(IEnumerable<ICertificate> certificates, IPublishConfig config)
        {
            var publishLocations = config.Containers.Select(c => locationFactory.GetLocation(c, config));
            foreach (var publishLocation in publishLocations)
            {
                publishLocation.Unpublish(certificates);
            }
            return certificates;
        }
    }
}
