using System;
using System.Collections.Generic;
using System.Linq;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.PKI.Publish
{
	/// <summary>
	/// Stores each subject's certificates in its own child CA object, named from the sanitized
	/// subject, under one container.
	/// </summary>
	internal class ContainerLocation : IPublishLocation
	{
		private readonly string containerDN;
		private readonly IPublishConfig publishConfig;
		private readonly IPublishHelper helper;
		private readonly string attribute;
		private readonly string otherAttribute;

		public ContainerLocation(string containerDN, IPublishConfig publishConfig, IPublishHelper helper)
		{
			this.containerDN = containerDN;
			this.helper = helper;
			this.publishConfig = publishConfig;
			// Cross certificates and CA certificates go to different attributes. The other one is
			// checked before a CA object is deleted.
			attribute = this.publishConfig.CrossCertificate ? "crossCertificatePair" : "cACertificate";
			otherAttribute = this.publishConfig.CrossCertificate ? "cACertificate" : "crossCertificatePair";
		}

		IEnumerable<ICertificate> IPublishLocation.Publish(IEnumerable<ICertificate> certificates)
		{
			// Take all the certificates and group them by "SubjectWith" DN
			var certGroups = certificates.GroupBy(c => c.IssuedTo).ToList();
			foreach (var group in certGroups)
			{
				var caName = helper.SanitizeCN(group.Key);
				var caDN = "CN=" + caName + "," + containerDN;
				// Check if CA object already exist
				if (helper.ObjectExist(caDN))
				{
					// Check if there's a certificate that is not stored in AD
					var storedCertificates = helper.GetCertificates(caDN, attribute).ToList();
					// Matching is by thumbprint, so certificates already stored are never added
					// twice.
					var filtered = group.Where(c => !storedCertificates.Any(stored => c.Thumbprint == stored.Thumbprint));
					// Publish if there's no such certificate
					if (filtered.Any())
					{
						helper.PublishCertificates(caDN, attribute, filtered);
					}
				}
				else
				{
					// A new object gets the whole group, since nothing is stored yet.
					helper.CreateCAObject(caDN, attribute, group);
				}
			}
			return certificates;
		}

		IEnumerable<ICertificate> IPublishLocation.Unpublish(IEnumerable<ICertificate> certificates)
		{
			// Take all the certificates and group them by "SubjectWith" DN 
			var certGroups = certificates.GroupBy(c => c.IssuedTo).ToList();

			foreach (var group in certGroups)
			{
				var caName = helper.SanitizeCN(group.Key);
				var caDN = "CN=" + caName + "," + containerDN;
				// Check if CA object already exist
				if (helper.ObjectExist(caDN))
				{
					// Get the actual certificates from AD
					var storedCertificates = helper.GetCertificates(caDN, attribute);

					// Find the certificates that need to be unpublished (have an exact match in AD)
					var unpublish = group.Where(c => storedCertificates.Any(stored => c.Thumbprint == stored.Thumbprint)).ToArray();
					// Fewer matches than stored certificates means others remain, so only the
					// matches are deleted. This includes zero matches.
					if (unpublish.Length != storedCertificates.Count())
					{
						// If not all certificates have to be removed
						helper.RemoveCertificates(caDN, attribute, unpublish);
					}
					else if (publishConfig.Force)
					{
						// Need to take care of the cACertificate/crossCertificatePair attribute ... 
						var otherCertificates = helper.GetCertificates(caDN, otherAttribute);
						// The object is kept while the other attribute still holds certificates.
						// Otherwise, with Force, the whole CA object is deleted.
						if (otherCertificates.Any())
						{
							helper.SetDummyCertificate(caDN, attribute);
						}
						else
						{
							// There's no cross certs, so remove the CA object completely
							helper.RemoveObject(caDN);
						}
					}
					else
					{
						// Without Force the object is never deleted, and a placeholder replaces
						// the last certificates.
						helper.SetDummyCertificate(caDN, attribute);
					}
				}
			}
			return certificates;
		}
	}
}
