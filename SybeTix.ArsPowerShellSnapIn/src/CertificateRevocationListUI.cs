using System;
using System.Linq;
using System.Security.Cryptography;
using SybeTix.ArsPowerShellSnapIn.Interop;


namespace SybeTix.ArsPowerShellSnapIn
{
	/// <summary>
	/// Provides access to information such as the version, issuer, and the publish and effective date of a certificate revocation list, and to a list of revoked certificates in the certificate revocation list.
	/// </summary>
	public class CertificateRevocationListUI
	{
		/// <summary>
		/// The version of the X509 format used in this CRL.
		/// </summary>
		public CRLVersion Version
		{
			// Each property below passes straight through to the wrapped CRL object.
			get { return crl.Version; }
		}


		/// <summary>
		/// The object identifier that represents the algorithm of the signature for this CRL.
		/// </summary>
		public Oid SignatureAlgorithm
		{
			get { return crl.SignatureAlgorithm; }
		}


		/// <summary>
		/// The entity that issued this CRL.
		/// </summary>
		public string Issuer
		{
			get { return crl.Issuer; }
		}


		/// <summary>
		/// The entity that issued this CRL.
		/// </summary>
		public string IssuedBy
		{
			get { return crl.IssuedBy; }
		}


		/// <summary>
		/// The sequence number of this CRL.
		/// </summary>
		public int Number
		{
			get { return crl.Number; }
		}


		/// <summary>
		/// The sequence number of the base CRL used to create this delta CRL.
		/// </summary>
		public int? BaseNumber
		{
			get { return crl.BaseNumber; }
		}


		/// <summary>
		/// The certificate index to be filled in by the publisher.
		/// </summary>
		public uint? CertificateIndex
		{
			get { return crl.CertificateIndex; }
		}


		/// <summary>
		/// The key index to be filled in by the publisher.
		/// </summary>
		public uint? KeyIndex
		{
			get { return crl.KeyIndex; }
		}


		/// <summary>
		/// The type of this CRL.
		/// </summary>
		public CRLType Type
		{
			get { return crl.Type; }
		}


		/// <summary>
		/// The date at which this CRL becomes effective.
		/// </summary>
		public DateTime EffectiveDate
		{
			get { return crl.ThisUpdate; }
		}


		/// <summary>
		/// The date at which this certificate revocation list expires.
		/// </summary>
		public DateTime NextUpdate
		{
			get { return crl.NextUpdate; }
		}


		/// <summary>
		/// The date at which this CRL is to be published.
		/// </summary>
		public DateTime? NextPublish
		{
			get { return crl.NextPublish; }
		}


		/// <summary>
		/// The list of revoked certificates in this CRL.
		/// </summary>
		public ICRLEntry[] Entries
		{
			// Copied into a new array on each read, so changing the array does not affect the CRL.
			get { return crl.Entries.ToArray(); }
		}


		/// <summary>
		/// The raw data of this CRL.
		/// </summary>
		public byte[] RawData
		{
			get { return crl.RawData; }
		}


		/// <summary>
		/// Exposes the wrapped object to the rest of the assembly without showing it in PowerShell
		/// output.
		/// </summary>
		internal ICRLInfo ImplementationObject
		{
			get { return crl; }
		}




		#region Non-public members


		/// <summary>
		/// Initializes a new instance of the <see cref="CertificateRevocationListUI"/> class.
		/// </summary>
		/// <param name="crl">The CRL object that provides access to the <see cref="CertificateRevocationListUI"/> properties and methods.</param>
		public CertificateRevocationListUI(ICRLInfo crl)
		{
			this.crl = crl;
		}

		private readonly ICRLInfo crl;

		#endregion
	}
}
