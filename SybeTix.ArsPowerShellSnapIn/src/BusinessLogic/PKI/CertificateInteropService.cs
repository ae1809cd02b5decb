using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Security;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;

using SybeTix.ArsPowerShellSnapIn.Interop;
using SybeTix.ArsPowerShellSnapIn.Utility;

using Microsoft.Win32;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.PKI
{
    [SuppressMessage("Microsoft.Design", "CA1010:CollectionsShouldImplementGenericInterface", Justification = "Not expected to be used in this way.")]
    internal class CertificateInteropService : ICertificateInteropService
    {
        /// <summary>
        /// Each certificate store of a location is a subkey under this path in the matching
        /// registry hive.
        /// </summary>
        private const string SystemCertificatesSubKey = @"Software\Microsoft\SystemCertificates";

        /// <summary>
        /// Gets the names of certificate stores of the given location.
        /// </summary>
        /// <param name="location">The certificate store location.</param>
        /// <returns>List of certificate store names.</returns>
        public IEnumerable<string> EnumerateLocalStores(StoreLocation location)
        {
            // Any location other than CurrentUser is read from the LocalMachine hive.
            using (var currentUser = location == StoreLocation.CurrentUser ? Registry.CurrentUser : Registry.LocalMachine)
            using (var systemCertificates = currentUser.OpenSubKey(SystemCertificatesSubKey))
            {
                // A missing SystemCertificates key means no stores, so an empty list is returned
                // instead of throwing.
                if(systemCertificates == null)
                    return Enumerable.Empty<string>();

                return systemCertificates.GetSubKeyNames();
            }
        }

        /// <summary>
        /// Creates an empty certificate store.
        /// </summary>
        /// <param name="name">Store name.</param>
        /// <param name="location">Store location.</param>
        public void CreateLocalStore(string name, StoreLocation location)
        {
            var store = new X509Store(name, location);
            try
            {
                // Opening a store ReadWrite creates it if it does not exist yet, which is the
                // whole effect of this method.
                store.Open(OpenFlags.ReadWrite);
                // .NET on Linux keeps a user store as a folder that it makes only with the first
                // certificate added; the folder is made here, as opening ReadWrite makes the store on
                // Windows.
                if (!OperatingSystem.IsWindows() && location == StoreLocation.CurrentUser)
                    System.IO.Directory.CreateDirectory(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".dotnet", "corefx", "cryptography", "x509stores", name.ToLowerInvariant()), UnixFileMode.UserRead | UnixFileMode.UserWrite | UnixFileMode.UserExecute);
            }
            finally
            {
                store.Close();
            }
        }

        /// <summary>
        /// Removes a certificate store.
        /// </summary>
        /// <param name="name">Store name.</param>
        /// <param name="location">Store location.</param>
        public void RemoveLocalStore(string name, StoreLocation location)
        {
            using (var currentUser = location == StoreLocation.CurrentUser ? Registry.CurrentUser : Registry.LocalMachine)
            using (var systemCertificates = currentUser.OpenSubKey(SystemCertificatesSubKey, true))
            {
                // When the key is missing there is nothing to delete, so the call returns quietly.
                if (systemCertificates == null)
                    return;

                // DeleteSubKeyTree throws if no store with this name exists.
                systemCertificates.DeleteSubKeyTree(name);
            }
        }

        /// <summary>
        /// Returns list of all certificates assigned to the given store.
        /// </summary>
        /// <param name="storeName">Name of a system certificate store.</param>
        /// <param name="storeLocation">Location of the system certificate store.</param>
        /// <returns>List of certificates (empty enumerable if none)</returns>
        IEnumerable<ICertificateData> ICertificateInteropService.EnumerateCertificates(string storeName, StoreLocation storeLocation)
        {
            var store = new X509Store(storeName, storeLocation);
            try
            {
                // IncludeArchived makes archived certificates appear in the listing as well as
                // active ones.
                store.Open(OpenFlags.IncludeArchived);

                // ToList materializes the store's collection before Close runs in the finally
                // block; the CertificateData wrappers themselves are built lazily when the caller
                // enumerates.
                return store.Certificates
                    .Cast<X509Certificate2>()
                    .ToList()
                    .Select(cert => new CertificateData(cert));
            }
            finally
            {
                store.Close();
            }
        }

        public IEnumerable<ICRLInfo> EnumerateCRL(string storeName, StoreLocation storeLocation)
        {
            var store = new X509Store(storeName, storeLocation);
            try
            {
                store.Open(OpenFlags.IncludeArchived);
                // The CRL enumeration runs while the store is open, before Close in the finally
                // block.
                return X509Utils.EnumerateCRL(store);
            }
            finally
            {
                store.Close();
            }
        }

        public IEnumerable<ICRLInfo > AddCRL(string storeName, StoreLocation storeLocation, IEnumerable<ICRLInfo> crlList)
        {
            var store = new X509Store(storeName, storeLocation);
            try
            {
                // MaxAllowed opens the store with the highest access the caller is granted, so
                // read-only callers can still reach the native call.
                store.Open(OpenFlags.MaxAllowed);
                // ToList forces every CRL to be added while the store is still open; a lazy Select
                // would run after Close.
                return crlList.Select(crl => X509Utils.AddCRL(store, crl)).ToList();
            }
            finally
            {
                store.Close();
            }
        }

        public IEnumerable<ICRLInfo> RemoveCRL(string storeName, StoreLocation storeLocation, IEnumerable<ICRLInfo> crlList)
        {
            var store = new X509Store(storeName, storeLocation);
            try
            {
                store.Open(OpenFlags.MaxAllowed);
                // ToList forces every removal to run before the store is closed, for the same
                // reason as in AddCRL.
                return crlList.Select(crl => X509Utils.RemoveCRL(store, crl)).ToList();
            }
            finally
            {
                store.Close();
            }
        }

        /// <summary>
        /// Adds certificates to the given store.
        /// </summary>
        /// <param name="storeName">Name of a system certificate store.</param>
        /// <param name="storeLocation">Location of the system certificate store.</param>
        /// <param name="certificates">Certificates to be added.</param>
        void ICertificateInteropService.AddCertificates(string storeName, StoreLocation storeLocation, IEnumerable<ICertificateData> certificates)
        {
            var store = new X509Store(storeName, storeLocation);

            try
            {
                // OpenExistingOnly makes a missing store an error instead of silently creating it
                // here; CreateLocalStore is the path that creates stores.
                store.Open(OpenFlags.ReadWrite | OpenFlags.OpenExistingOnly | OpenFlags.IncludeArchived);
                var certs = certificates.Select(cert => cert.NativeObject);

                store.AddRange(new X509Certificate2Collection(certs.ToArray()));
            }
            finally
            {
                store.Close();
            }
        }

        /// <summary>
        /// Removes certificates from the given store.
        /// </summary>
        /// <param name="storeName">Name of a system certificate store.</param>
        /// <param name="storeLocation">Location of the system certificate store.</param>
        /// <param name="certificates">Certificates to be deleted.</param>
        void ICertificateInteropService.RemoveCertificates(string storeName, StoreLocation storeLocation, IEnumerable<ICertificateData> certificates)
        {
            var store = new X509Store(storeName, storeLocation);
            try
            {
                // OpenExistingOnly keeps a mistyped store name from creating an empty store during
                // removal.
                store.Open(OpenFlags.ReadWrite | OpenFlags.OpenExistingOnly | OpenFlags.IncludeArchived);
                var certs = certificates.Select(cert => cert.NativeObject);

                store.RemoveRange(new X509Certificate2Collection(certs.ToArray()));
            }
            finally
            {
                store.Close();
            }
        }

        /// <summary>
        /// Serializes certificates into a byte array (DER encoding).
        /// </summary>
        /// <param name="certificateData">Certificate data.</param>
        /// <returns>Serialized certificates.</returns>
        byte[] ICertificateInteropService.SerializeCertificate(ICertificateData certificateData)
        {
            return certificateData.NativeObject.RawData;
        }

        /// <summary>
        /// Deserializes certificates from raw data.
        /// </summary>
        /// <param name="rawData">Certificates (DER encoding)</param>
        /// <returns>Deserialized certificate.</returns>
        ICertificateData ICertificateInteropService.DeserializeCertificate(byte[] rawData)
        {
            try
            {
                return new CertificateData(new X509Certificate2(rawData));
            }
            catch (CryptographicException)
            {
                // Data that cannot be parsed yields an empty CertificateData instead of an
                // exception, so callers must be ready for an empty result.
                return new CertificateData();
            }
        }

        /// <summary>
        /// Wraps a native .NET certificate object.
        /// </summary>
        /// <param name="certificate">Native certificate instance.</param>
        /// <returns>Certificate data.</returns>
        ICertificateData ICertificateInteropService.Wrap(X509Certificate2 certificate)
        {
            return new CertificateData(certificate);
        }

        /// <summary>
        /// Exports a certificate in the given format.
        /// </summary>
        /// <param name="data">Certificate to be exported.</param>
        /// <param name="format">Export format.</param>
        /// <param name="password">Password (if applicable).</param>
        /// <returns>Exported content.</returns>
        byte[] ICertificateInteropService.ExportCertificate(ICertificateData data, ExportFormat format, SecureString password)
        {
            var certificateCollection = new X509Certificate2Collection(data.NativeObject);
            // The SecureString is turned into a plain string because
            // X509Certificate2Collection.Export only accepts a string password.
            return certificateCollection.Export(EncodeContentType(format), password.ToPlainString());
        }

        /// <summary>
        /// Exports a certificate in the given format.
        /// </summary>
        /// <param name="data">Certificate collection to be exported.</param>
        /// <param name="format">Export format.</param>
        /// <param name="password">Password (if applicable).</param>
        /// <returns>Exported content.</returns>
        public byte[] ExportCertificates(IEnumerable<ICertificateData> data, ExportFormat format, SecureString password)
        {
            var certificateCollection = new X509Certificate2Collection(data.Select(x => x.NativeObject).ToArray());
            // Every wrapped certificate goes into one export, so formats such as Pkcs7 or Pfx hold
            // the whole set in a single blob.
            return certificateCollection.Export(EncodeContentType(format), password.ToPlainString());
        }

        /// <summary>
        /// Returns list of certificates in the chain. The first
        /// element is the argument itself, the last element is the
        /// trust anchor (root CA).
        /// </summary>
        /// <param name="certificateData">Certificate in question.</param>
        /// <returns>List of certificate (at least 1).</returns>
        public IEnumerable<ICertificateData> GetCertificateChain(ICertificateData certificateData)
        {
            var chain = new X509Chain();
            // The Build result is ignored; the chain elements are returned even when the chain
            // does not validate.
            chain.Build(certificateData.NativeObject);
            // Element order runs from the given certificate to the last element reached, normally
            // the root.
            return chain.ChainElements.Cast<X509ChainElement>()
                .Select(x => new CertificateData(x.Certificate)).Cast<ICertificateData>().ToList();
        }

        /// <summary>
        /// Imports a certificate collection from a given binary.
        /// </summary>
        /// <param name="rawData">Raw data.</param>
        /// <param name="password">Password for import (if applicable).</param>
        /// <param name="flags">Import/Export Key storage flags</param>
        /// <returns>Certificate collection.</returns>
        IEnumerable<ICertificateData> ICertificateInteropService.ImportCertificate(byte[] rawData, SecureString password, X509KeyStorageFlags flags)
        {
            var certificateCollection = new X509Certificate2Collection();
            // The flags decide where and how private keys from a Pfx are kept, for example in the
            // user or machine key set.
            certificateCollection.Import(rawData, password.ToPlainString(), flags);

            // Wrapping is lazy and happens each time the result is enumerated.
            return certificateCollection.Cast<X509Certificate2>().Select(x => new CertificateData(x));
        }

        public ICertificateData DisplayCertificate(ICertificateData certificate)
        {
            // The call shows a modal dialog and returns only after the user closes it.
            X509Certificate2UI.DisplayCertificate(certificate.NativeObject);

            return certificate;
        }

        public ICRLInfo DecodeCRL(byte[] crlRawData)
        {
            return X509Utils.DecodeCRL(crlRawData);
        }

        /// <summary>
        /// Reads raw data from file.
        /// </summary>
        /// <param name="fileName">Binary file.</param>
        /// <returns>Raw data of file content.</returns>
        byte[] ICertificateInteropService.ReadFromFile(string fileName)
        {
            var fileInfo = new FileInfo(fileName);
            // FileInfo turns a relative name into a full path based on the current directory.
            return File.ReadAllBytes(fileInfo.FullName);
        }

        /// <summary>
        /// Exports binary raw data to a file.
        /// </summary>
        /// <param name="fileName">Binary file.</param>
        /// <param name="rawData">Raw data of file content.</param>
        void ICertificateInteropService.WriteToFile(string fileName, byte[] rawData)
        {
            var fileInfo = new FileInfo(fileName);
            File.WriteAllBytes(fileInfo.FullName, rawData);
        }

        /// <summary>
        /// Exports text file.
        /// </summary>
        /// <param name="fileName">Text file.</param>
        /// <param name="data">Text content.</param>
        void ICertificateInteropService.WriteToFile(string fileName, string data)
        {
            var fileInfo = new FileInfo(fileName);
            // ASCII encoding turns any character outside 7-bit ASCII into a question mark.
            File.WriteAllText(fileInfo.FullName, data, Encoding.ASCII);
        }

        /// <summary>
        /// Formats with no match map to Unknown, and Export rejects that value with an exception.
        /// </summary>
        private static X509ContentType EncodeContentType(ExportFormat format)
        {
            switch(format)
            {
                case ExportFormat.Cert:           return X509ContentType.Cert;
                case ExportFormat.SerializedCert: return X509ContentType.SerializedCert;
                case ExportFormat.Pfx:            return X509ContentType.Pfx;
                case ExportFormat.Pkcs7:          return X509ContentType.Pkcs7;
                case ExportFormat.SerializedStore:return X509ContentType.SerializedStore;

                default:
                    return X509ContentType.Unknown;
            }
        }
    }
}
