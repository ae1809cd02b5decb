/*
 * Exposes the certificates and revocation lists stored in attributes of one directory object, read
 * through IObjectCache, as a certificate store. Reads decode the attribute values through the
 * interop service in deferred LINQ queries. Adds and removes serialize each certificate, change
 * the certificates attribute chosen by the helpers, then save the object once. CRLs can be read
 * from three attributes but never written. Two stores are equal when they share the same interop
 * service, helpers and target object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SybeTix.ArsPowerShellSnapIn.Data;
using SybeTix.ArsPowerShellSnapIn.Interop;
using SybeTix.ArsPowerShellSnapIn.Utility;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.PKI.Store
{
    internal class ADObjectStore : ICertificateStore
    {
        private readonly ICertificateInteropService interop;
        private readonly IADCertificateStoreHelpers helpers;
        private readonly IObjectCache targetObject;

        public ADObjectStore(ICertificateInteropService interop, IADCertificateStoreHelpers helpers, IObjectCache targetObject)
        {
            this.interop = interop;
            this.helpers = helpers;
            this.targetObject = targetObject;
        }

        /// <summary>
        /// The query is deferred, so attributes are read and decoded each time the result is
        /// enumerated, not when this method is called. Values of the certificates attribute come
        /// first, then those of crossCertificatePair.
        /// </summary>
        IEnumerable<ICertificate> ICertificateStore.EnumerateCerticates()
        {
            var rawCertsAttribute = helpers.GetCertificatesAttribute(targetObject);
            var certAttributes = new[] { rawCertsAttribute, "crossCertificatePair" };
            // When QConvert.ToArray returns null, the attribute adds nothing through the
            // empty-array fallback. A value that is not a byte array becomes a null rawBytes.
            // Decoded data marked Invalid is dropped, and entries from crossCertificatePair are
            // built with the second CertificateImpl argument set to true.
            var attrs = certAttributes
                .Select(attribute => new { attribute, crossCertificate = attribute == "crossCertificatePair" })
                .SelectMany(a => (object[])QConvert.ToArray(targetObject.GetAttributeValue(a.attribute)) ?? new object[0],
                            (a, data) => new { a, data })
                .Select(a => new { x = a, rawBytes = a.data as byte[] })
                .Select(a => new { a, certData = interop.DeserializeCertificate(a.rawBytes) })
                .Where(a => !a.certData.Invalid)
                .Select(a => new { a, cert = a.a.x.a.crossCertificate ? new CertificateImpl(a.certData, true) : new CertificateImpl(a.certData, false) })
                .Select(a => (ICertificate)a.cert);
            return attrs;
        }

        IEnumerable<ICertificate> ICertificateStore.AddCertificates(IEnumerable<ICertificate> certificates)
        {
            var attr = helpers.GetCertificatesAttribute(targetObject);
            // Each certificate is serialized and added as one more value of the attribute. Save
            // runs once after the loop, so if any add throws, Save is never reached.
            foreach(var data in certificates.Select(cert => interop.SerializeCertificate(cert.CertificateData)))
            {
                targetObject.AddAttributeValue(attr, data);
            }
            targetObject.Save();
            // Returns the input sequence itself, so a caller who enumerates the result enumerates
            // its own source again.
            return certificates;
        }

        IEnumerable<ICertificate> ICertificateStore.RemoveCertificates(IEnumerable<ICertificate> certificates)
        {
            var attr = helpers.GetCertificatesAttribute(targetObject);
            // Values are removed by their serialized bytes, so a certificate is matched by its
            // encoded form, not by object identity.
            foreach(var data in certificates.Select(cert => interop.SerializeCertificate(cert.CertificateData)))
            {
                targetObject.DeleteAttributeValue(attr, data);
            }
            targetObject.Save();
            return certificates;
        }

        public string GetAddCertificateWarning(ICertificate certificate)
        {
            return null;
        }

        /// <summary>
        /// Reads certificateRevocationList, authorityRevocationList and deltaRevocationList in that
        /// order, deferred like certificate enumeration. Values for which DecodeCRL returns null
        /// are skipped.
        /// </summary>
        public IEnumerable<ICRLInfo> EnumerateCRL()
        {
            string[] attributes = new[] {"certificateRevocationList", "authorityRevocationList", "deltaRevocationList"};
            return attributes
                .SelectMany(attr => (object[])QConvert.ToArray(targetObject.GetAttributeValue(attr)) ?? new object[0],
                            (attr, data) => new { attr, data })
                .Select(a => new { x = a, rawBytes = a.data as byte[] })
                .Select(a => new { a, crl = interop.DecodeCRL(a.rawBytes) })
                .Where(a => a.crl != null)
                .Select(a => a.crl);
        }

        /// <summary>
        /// Revocation lists on the directory object are read-only here, and both CRL write methods
        /// throw NotSupportedException.
        /// </summary>
        public IEnumerable<ICRLInfo> AddCRL(IEnumerable<ICRLInfo> crl)
        {
            throw new NotSupportedException();
        }

        public IEnumerable<ICRLInfo> RemoveCRL(IEnumerable<ICRLInfo> crl)
        {
            throw new NotSupportedException();
        }

        #region Equals
        /// <summary>
        /// Equality depends on the three injected fields, each compared with object.Equals, not on
        /// what the directory object holds.
        /// </summary>
        public bool Equals(ADObjectStore other)
        {
            if (ReferenceEquals(null, other)) return false;
            if (ReferenceEquals(this, other)) return true;
            return Equals(other.interop, this.interop) && Equals(other.helpers, this.helpers) && Equals(other.targetObject, this.targetObject);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // This is an exact type check, so an instance of a derived class never equals an
            // ADObjectStore.
            if (obj.GetType() != typeof (ADObjectStore)) return false;
            return Equals((ADObjectStore) obj);
        }

        public override int GetHashCode()
        {
            // The unchecked block lets the multiply-and-XOR wrap on overflow instead of throwing
            // in a checked build. For field hashes 1, 2 and 3: 1*397 = 397, 397^2 = 399, 399*397 =
            // 158403, 158403^3 = 158400. All three fields must be non-null here.
            unchecked
            {
                int result = interop.GetHashCode();
                result = (result*397) ^ helpers.GetHashCode();
                result = (result*397) ^ targetObject.GetHashCode();
                return result;
            }
        }

        /// <summary>
        /// Static object.Equals returns true for two nulls and false for one null. Otherwise it
        /// calls the Equals(object) override.
        /// </summary>
        public static bool operator ==(ADObjectStore left, ADObjectStore right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(ADObjectStore left, ADObjectStore right)
        {
            return !Equals(left, right);
        }
        #endregion
    }
}
