using System.Collections.Generic;
using System.Security;
using System.Security.Cryptography.X509Certificates;

using SybeTix.ArsPowerShellSnapIn.Interop;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.PKI
{
    /// <summary>
    /// Thin layer over the local certificate stores and the .NET X509 types; both
    /// StoreLocation.LocalMachine and StoreLocation.CurrentUser stores are addressed by name.
    /// </summary>
    public interface ICertificateInteropService
    {
        /// <summary>
        /// Enumerates the names of all local certificate stores on the computer.
        /// </summary>
        /// <param name="location">Indicates the local computer or current user.</param>
        /// <returns>List of available store names.</returns>
        IEnumerable<string> EnumerateLocalStores(
            StoreLocation location);

        /// <summary>
        /// Creates an local CAPI certificate store.
        /// </summary>
        /// <param name="name">The name of the store.</param>
        /// <param name="location">Indicates the local computer or current user.</param>
        void CreateLocalStore(string name, StoreLocation location);
        
        /// <summary>
        /// Removes an local CAPI certificate store.
        /// </summary>
        /// <param name="name">The name of the store.</param>
        /// <param name="location">Indicates the local computer or current user.</param>
        void RemoveLocalStore(string name, StoreLocation location);

        /// <summary>
        /// Returns list of certificates stored in the specified store.
        /// </summary>
        /// <param name="storeName">The name of the store.</param>
        /// <param name="storeLocation">Indicates the local computer or current user.</param>
        IEnumerable<ICertificateData> EnumerateCertificates(
            string storeName,
            StoreLocation storeLocation);

        /// <summary>
        /// Returns list of CRLs stored in the specified store.
        /// </summary>
        /// <param name="storeName">The name of the store.</param>
        /// <param name="storeLocation">Indicates the local computer or current user.</param>
        IEnumerable<ICRLInfo> EnumerateCRL(
            string storeName, 
            StoreLocation storeLocation);
        
        /// <summary>
        /// Add a list of CRLs to the specified store.
        /// </summary>
        /// <param name="storeName">The name of the store.</param>
        /// <param name="storeLocation">Indicates the local computer or current user.</param>
        /// <param name="crl">The list of CRLs.</param>
        IEnumerable<ICRLInfo> AddCRL(
            string storeName, 
            StoreLocation storeLocation,
            IEnumerable<ICRLInfo> crl);
        
        /// <summary>
        /// Remove a list of CRLs from the specified store.
        /// </summary>
        /// <param name="storeName">The name of the store.</param>
        /// <param name="storeLocation">Indicates the local computer or current user.</param>
        /// <param name="crl">The list of CRLs.</param>
        IEnumerable<ICRLInfo> RemoveCRL(
            string storeName, 
            StoreLocation storeLocation,
            IEnumerable<ICRLInfo> crl);

        /// <summary>
        /// Add a list of certificates to the specified store.
        /// </summary>
        /// <param name="storeName">The name of the store.</param>
        /// <param name="storeLocation">Indicates the local computer or current user.</param>
        /// <param name="certificates">The list of certificates to be added.</param>
        void AddCertificates(
            string storeName,
            StoreLocation storeLocation,
            IEnumerable<ICertificateData> certificates);

        /// <summary>
        /// Remove a list of certificates from the specified store.
        /// </summary>
        /// <param name="storeName">The name of the store.</param>
        /// <param name="storeLocation">Indicates the local computer or current user.</param>
        /// <param name="certificates">The list of certificates to be removed.</param>
        void RemoveCertificates(
            string storeName,
            StoreLocation storeLocation,
            IEnumerable<ICertificateData> certificates);

        /// <summary>
        /// Encodes X509 certificate object to raw byte array.
        /// </summary>
        /// <param name="certificateData">Input X509 certificate.</param>
        byte[] SerializeCertificate(
            ICertificateData certificateData);

        /// <summary>
        /// Decodes raw data to a X509 certificate object.
        /// </summary>
        /// <param name="rawData">Raw data representing the X509 certificate.</param>
        ICertificateData DeserializeCertificate(
            byte[] rawData);
        
        /// <summary>
        /// Creates a wrapper object for managed certificate object.
        /// </summary>
        /// <param name="certificate">Native object to be wrapped.</param>
        ICertificateData Wrap(
            X509Certificate2 certificate);

        /// <summary>
        /// Exports a certificate to raw byte array in the specified data format.
        /// </summary>
        byte[] ExportCertificate(
            ICertificateData data,
            ExportFormat format, 
            SecureString password);

        /// <summary>
        /// Exports a list of certificates to raw byte array in the specified data format.
        /// </summary>
        byte[] ExportCertificates(
            IEnumerable<ICertificateData> data,
            ExportFormat format, 
            SecureString password);
        
        /// <summary>
        /// Builds a certificate chain for the specified certificiate, returns list of certificates.
        /// </summary>
        IEnumerable<ICertificateData> GetCertificateChain(ICertificateData certificateData);
        
        /// <summary>
        /// Imports a raw certificate to the list of certificates in the specified format.
        /// </summary>
        IEnumerable<ICertificateData> ImportCertificate(
            byte[] rawData, 
            SecureString password, 
            X509KeyStorageFlags importFlags);

        /// <summary>
        /// Shows the certificate to the user and returns an ICertificateData.
        /// </summary>
        ICertificateData DisplayCertificate(ICertificateData certificate);
        /// <summary>
        /// Parses raw CRL bytes into an ICRLInfo.
        /// </summary>
        ICRLInfo DecodeCRL(byte[] crlRawData);
        
        /// <summary>
        /// File helpers; the two WriteToFile overloads take binary data and text data.
        /// </summary>
        byte[] ReadFromFile(string fileName);
        void WriteToFile(string fileName, byte[] rawData);
        void WriteToFile(string fileName, string data);
    }
}
