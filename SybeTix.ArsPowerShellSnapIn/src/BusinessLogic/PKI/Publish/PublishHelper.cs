/*
 * Reads and writes certificate and CRL values on directory objects through IDirectory, turning
 * certificates into attribute bytes with the interop service and back again. The two location
 * classes drive it: they check ObjectExist, read the stored certificates with GetCertificates,
 * then add, remove or replace values, or create or delete the CA object. Most writes bind with
 * FastBindToObject, change an attribute and commit with SetInfo. RemoveObject is the exception and
 * deletes through the parent. SanitizeCN builds the CN that ContainerLocation uses for each CA
 * object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SybeTix.ArsPowerShellSnapIn.DirectoryAccess;
using SybeTix.ArsPowerShellSnapIn.Interop;
using SybeTix.ArsPowerShellSnapIn.Utility;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.PKI.Publish
{
	internal class PublishHelper : IPublishHelper
	{
		private readonly IDirectory directory;
		private readonly ICertificateInteropService interop;

		public PublishHelper(IDirectory directory, ICertificateInteropService interop)
		{
			this.directory = directory;
			this.interop = interop;
		}

		/// <summary>
		/// Any exception while binding counts as "not there", whatever its cause.
		/// </summary>
		bool IPublishHelper.ObjectExist(string objectDN)
		{
			try
			{
				using (var o = directory.BindToObject(objectDN))
					return true;
			}
			catch (Exception)
			{
				return false;
			}
		}

		/// <summary>
		/// Returns false when the bind or search throws, so a container that can't be read counts
		/// as not empty.
		/// </summary>
		public bool ContainerIsEmpty(string containerDN)
		{
			try
			{
				using (var o = directory.FastBindToObject(containerDN))
				using (var s = o.GetSearcher())
				{
					// The children only: a subtree search would find the container itself.
					s.SearchScope = System.DirectoryServices.SearchScope.OneLevel;
					return s.FindOne() == null;
				}
			}
			catch (Exception)
			{
				return false;
			}
		}

		/// <summary>
		/// Values are appended to the attribute, not replaced. Serialization runs lazily when
		/// ToArray is called.
		/// </summary>
		void IPublishHelper.PublishCertificates(string objectDN, string attribute, IEnumerable<ICertificate> certificates)
		{
			var certBytes = certificates.Select(cert => interop.SerializeCertificate(cert.CertificateData));
			using (var o = directory.FastBindToObject(objectDN))
			{
				o.AddAttributeValues(attribute, certBytes.Cast<object>().ToArray());
				o.SetInfo();
			}
		}

		/// <summary>
		/// Replaces the whole attribute with this one CRL, unlike the list overload, which appends.
		/// </summary>
		public void PublishCRL(string objectDN, string attribute, ICRLInfo crl)
		{
			using (var o = directory.FastBindToObject(objectDN))
			{
				o.SetAttributeValue(attribute, crl.RawData);
				o.SetInfo();
			}
		}

		public void PublishCRL(string objectDN, string attribute, IEnumerable<ICRLInfo> crlList)
		{
			var rawData = crlList.Select(crl => crl.RawData);
			using (var o = directory.FastBindToObject(objectDN))
			{
				o.AddAttributeValues(attribute, rawData.Cast<object>().ToArray());
				o.SetInfo();
			}
		}

		/// <summary>
		/// Adds a certificationAuthority child under the parent of the given DN, named by its RDN.
		/// Besides the chosen attribute, it sets both revocation lists to one-byte values. When the
		/// chosen attribute is not cACertificate (for example crossCertificatePair), cACertificate
		/// also gets a one-byte value. Everything is committed by the single SetInfo.
		/// </summary>
		void IPublishHelper.CreateCAObject(string certificateAuthorityDN, string attribute, IEnumerable<ICertificate> certificates)
		{
			var dn = new DistinguishedName(certificateAuthorityDN);
			var parentDN = dn.ParentDN;
			var rdn = dn.RDN;
			var certBytes = certificates.Select(cert => interop.SerializeCertificate(cert.CertificateData));

			using (var p = directory.FastBindToObject(parentDN))
			using(var o = p.AddChildObject(rdn, "certificationAuthority"))
			{
				o.AddAttributeValues(attribute, certBytes.Cast<object>().ToArray());
				o.SetAttributeValue("authorityRevocationList", new byte[1]);
				o.SetAttributeValue("certificateRevocationList", new byte[1]);
				if (!string.Equals("cACertificate", attribute, StringComparison.InvariantCultureIgnoreCase))
					o.SetAttributeValue("cACertificate", new byte[1]);
				
				o.SetInfo();
			}
		}

		public void CreateContainer(string containerDN)
		{
			var dn = new DistinguishedName(containerDN);
			var parentDN = dn.ParentDN;
			var rdn = dn.RDN;

			using (var p = directory.FastBindToObject(parentDN))
			using (var o = p.AddChildObject(rdn, "container"))
			{
				o.SetInfo();
			}
		}

		public void CreateCrlDistributionPoint(string distrPointDN)
		{
			var dn = new DistinguishedName(distrPointDN);
			var parentDN = dn.ParentDN;
			var rdn = dn.RDN;

			using (var p = directory.FastBindToObject(parentDN))
			using (var o = p.AddChildObject(rdn, "cRLDistributionPoint"))
			{
				o.SetInfo();
			}
		}

		/// <summary>
		/// Values that don't deserialize to a valid certificate are dropped, so the one-byte
		/// placeholders written elsewhere do not appear in the result. The list is built before the
		/// object is disposed.
		/// </summary>
		IEnumerable<ICertificate> IPublishHelper.GetCertificates(string certificateAuthorityDN, string attribute)
		{
			using (var o = directory.FastBindToObject(certificateAuthorityDN))
			{
				// Only loaded attributes can be read (IDirectoryObject): one not set reads as no values.
				var value = o.Contains(attribute) ? o.GetAttributeValue(attribute) : null;
				var rawList = ((object[])QConvert.ToArray(value) ?? new object[] { }).Select(data => new { data, rawBytes = data as byte[] });
				var certDescription = rawList.Select(a => new { a.data, certData = interop.DeserializeCertificate(a.rawBytes) });
				var certList = certDescription.Where(a => !a.certData.Invalid).Select(a => (ICertificate)new CertificateImpl(a.certData));
				return certList.ToList();
			}
		}

		/// <summary>
		/// Unlike GetCertificates, this returns a lazy query, so DecodeCRL runs each time the
		/// caller enumerates the result.
		/// </summary>
		public IEnumerable<ICRLInfo> GetCRL(string distrPointDN, string attribute)
		{
			using (var o = directory.FastBindToObject(distrPointDN))
			{
				// Only loaded attributes can be read (IDirectoryObject): one not set reads as no values.
				var value = o.Contains(attribute) ? o.GetAttributeValue(attribute) : null;
				var rawList = ((object[])QConvert.ToArray(value) ?? new object[] { }).Select(data => new { data, rawBytes = data as byte[] });
				var crlList = rawList.Select(a => new { a.data, crl = interop.DecodeCRL(a.rawBytes) }).Where(a => a.crl != null);
				return crlList.Select(a => a.crl);
			}
		}

		/// <summary>
		/// Values are matched by their serialized bytes, so a certificate is removed only if its
		/// bytes equal the stored value.
		/// </summary>
		void IPublishHelper.RemoveCertificates(string objectDN, string attribute, IEnumerable<ICertificate> certificates)
		{
			var certBytes = certificates.Select(cert => interop.SerializeCertificate(cert.CertificateData));
			using (var o = directory.FastBindToObject(objectDN))
			{
				o.DeleteAttributeValues(attribute, certBytes.Cast<object>().ToArray());
				o.SetInfo();
			}
		}

		/// <summary>
		/// Clears the whole attribute, while the overload below deletes only the listed CRL values.
		/// </summary>
		void IPublishHelper.RemoveCRL(string objectDN, string attribute)
		{
			using (var o = directory.FastBindToObject(objectDN))
			{
				o.ClearAttributeValue(attribute);
				o.SetInfo();
			}
		}

		void IPublishHelper.RemoveCRL(string objectDN, string attribute, IEnumerable<ICRLInfo> crlList)
		{
			var rawData = crlList.Select(crl => crl.RawData);
			using (var o = directory.FastBindToObject(objectDN))
			{
				o.DeleteAttributeValues(attribute, rawData.Cast<object>().ToArray());
				o.SetInfo();
			}
		}

		/// <summary>
		/// Deletes the object through its parent's DeleteChild, without SetInfo.
		/// </summary>
		void IPublishHelper.RemoveObject(string objectDN)
		{
			var dn = new DistinguishedName(objectDN);
			var parentDN = dn.ParentDN;
			using (var p = directory.FastBindToObject(parentDN))
			using (var o = directory.FastBindToObject(objectDN))
			{
				p.DeleteChild(o);
			}
		}

		/// <summary>
		/// Replaces every value with one one-byte value. The location classes call this when all
		/// stored certificates would be unpublished, unless Force lets them delete the object.
		/// </summary>
		void IPublishHelper.SetDummyCertificate(string objectDN, string attribute)
		{
			using (var o = directory.FastBindToObject(objectDN))
			{
				o.SetAttributeValue(attribute, new byte[1]);
				o.SetInfo();
			}
		}

		/// <summary>
		/// Each character that is not allowed becomes '!' plus its code as four lowercase hex
		/// digits. For example, "A,B" becomes "A!002cB". If the result is longer than 51
		/// characters, it is cut and a hash of the cut-off tail is appended.
		/// </summary>
		string IPublishHelper.SanitizeCN(string cn)
		{
			if (string.IsNullOrEmpty(cn))
				throw new ArgumentNullException("cn");
			var sb = cn.Aggregate(new System.Text.StringBuilder(),
				(acc, c) => IsAllowedCharacter(c) ? 
				acc.Append(c) : acc.Append('!').Append(( (int)c ).ToString("x4"))
				);
			var str = sb.ToString();
			if (str.Length <= 51)
				return str;
			// '!' is itself escaped, so every '!' starts a 5-character escape. The only escapes
			// that could cross index 51 start at 47–50, so the cut moves back to that '!'. The
			// kept part is 47–51 characters long, and the full result is at most 57.
			var four = str.Substring(47, 4);
			var indexEx = four.IndexOf('!');
			var start = indexEx < 0 ? 51 : 47 + indexEx;
			var exceed = str.Substring(start);
			var remain = str.Remove(start);
			return remain + "-" + GetExceedHash(exceed);
		}

		private static bool IsAllowedCharacter(char c)
		{
			return (c >= 0x20 && c <= 0x79 && "!\"#%&'()*+,/:;<=>?[\\]^`{|}".Contains(c) == false);
		}

		/// <summary>
		/// A 16-bit hash: rotate left by one bit (the bit shifted out of bit 15 comes back in bit
		/// 0), then add the character code, wrapping at 65536. The result is written as five
		/// zero-padded digits. For "ab": 0→97, then 194+98=292, giving "00292".
		/// </summary>
		private static string GetExceedHash(IEnumerable<char> str)
		{
			ushort h = 0;
			return str.Aggregate(h,
				(hash, c) =>
				{
					var x = (hash & 0x8000) == 0 ? 0 : 1;
					return (ushort) ((hash << 1 | x) + c);
				}).ToString("d5");
		}
	}
}
