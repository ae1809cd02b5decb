using System.Collections.Generic;
using System.Linq;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.PKI.Publish
{
	/// <summary>
	/// Publishes all certificates into one fixed CA object, with no grouping by subject.
	/// </summary>
	internal class CertificateAuthorityLocation : IPublishLocation
	{
		private readonly string certificateAuthorityDN;
		private readonly IPublishConfig publishConfig;
		private readonly IPublishHelper helper;
		private readonly string attribute;
		private readonly string otherAttribute;

		public CertificateAuthorityLocation(string certificateAuthorityDN, IPublishConfig publishConfig, IPublishHelper helper)
		{
			this.certificateAuthorityDN = certificateAuthorityDN;
			this.helper = helper;
			this.publishConfig = publishConfig;
			attribute = this.publishConfig.CrossCertificate ? "crossCertificatePair" : "cACertificate";
			otherAttribute = this.publishConfig.CrossCertificate ? "cACertificate" : "crossCertificatePair";
		}

		IEnumerable<ICertificate> IPublishLocation.Publish(IEnumerable<ICertificate> certificates)
		{
			// Check if there are certificates at all
			if (!certificates.Any())
			{
				return certificates;
			}
			// Check if CA object already exist
			if (helper.ObjectExist(certificateAuthorityDN))
			{
				// Certificates are added without checking what is already stored, unlike
				// ContainerLocation.
				helper.PublishCertificates(certificateAuthorityDN, attribute, certificates);
			}
			else
			{
				helper.CreateCAObject(certificateAuthorityDN, attribute, certificates);
			}
			return certificates;
		}

		IEnumerable<ICertificate> IPublishLocation.Unpublish(IEnumerable<ICertificate> certificates)
		{
			// Check if there are certificates at all
			if (!certificates.Any())
			{
				return certificates;
			}
			// There is nothing to remove when the object is absent. The input is returned
			// unchanged.
			if (!helper.ObjectExist(certificateAuthorityDN))
			{
				return certificates;
			}
			// Get the actual certificates from AD
			var storedCertificates = helper.GetCertificates(certificateAuthorityDN, attribute);
			// Find the certificates that need to be unpublished (have an exact match in AD)
			var unpublishArray = certificates.Where(c => storedCertificates.Any(stored => c.Thumbprint == stored.Thumbprint)).ToArray();

			// A partial match deletes just the matches. A full match falls through to the
			// placeholder or delete rules below.
			if (unpublishArray.Length != storedCertificates.Count())
			{
				// If not all certificates have to be removed
				helper.RemoveCertificates(certificateAuthorityDN, attribute, unpublishArray);
			}
			else if (publishConfig.Force)
			{
				// Need to take care of the cACertificate/crossCertificatePair attribute ... 
				var otherCertificates = helper.GetCertificates(certificateAuthorityDN, otherAttribute);
				// Force deletes the object only when the other attribute is empty. Otherwise it
				// keeps the object with a placeholder.
				if (otherCertificates.Any())
				{
					helper.SetDummyCertificate(certificateAuthorityDN, attribute);
				}
				else
				{
					// There's no cross certs, so remove the CA object completely
					helper.RemoveObject(certificateAuthorityDN);
				}
			}
			else
			{
				helper.SetDummyCertificate(certificateAuthorityDN, attribute);
			}
			return certificates;
		}
	}
}
