// Stands in for the revocation lists of a Windows certificate store (crypt32's CertEnumCRLsInStore, CertAddEncodedCRLToStore, CertDeleteCRLFromStore), which X509Store has not got on Linux: each store's lists are files under the user's home.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

namespace SybeTix.Stubs.Pki
{
    /// <summary>
    /// A store is the folder ~/.sybetix/crls/&lt;location&gt;/&lt;store name in lower case&gt; (store names
    /// are case-insensitive, as on Windows); a list is one DER file named after its SHA-1 hash, so the
    /// same list added twice is kept once. A store's folder goes with its last list.
    /// </summary>
    public static class CrlStore
    {
        public static IEnumerable<byte[]> Enumerate(string storeName, StoreLocation location)
        {
            string folder = Folder(storeName, location);
            if (!Directory.Exists(folder))
                return Enumerable.Empty<byte[]>();
            return Directory.GetFiles(folder, "*.crl").OrderBy(File.GetLastWriteTimeUtc).Select(File.ReadAllBytes).ToList();
        }

        public static void Add(string storeName, StoreLocation location, byte[] encodedCrl)
        {
            Directory.CreateDirectory(Folder(storeName, location));
            File.WriteAllBytes(FileOf(storeName, location, encodedCrl), encodedCrl);
        }

        /// <summary>Returns false when the store does not hold the list.</summary>
        public static bool Remove(string storeName, StoreLocation location, byte[] encodedCrl)
        {
            string file = FileOf(storeName, location, encodedCrl);
            if (!File.Exists(file))
                return false;
            File.Delete(file);
            if (!Directory.EnumerateFileSystemEntries(Folder(storeName, location)).Any())
                Directory.Delete(Folder(storeName, location));
            return true;
        }

        /// <summary>Deletes the store's lists with their folder; false when it holds none.</summary>
        internal static bool Delete(string storeName, StoreLocation location)
        {
            if (!Directory.Exists(Folder(storeName, location)))
                return false;
            Directory.Delete(Folder(storeName, location), true);
            return true;
        }

        private static string Folder(string storeName, StoreLocation location)
        {
            string home = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
            return Path.Combine(home, ".sybetix", "crls", location.ToString(), storeName.ToLowerInvariant());
        }

        private static string FileOf(string storeName, StoreLocation location, byte[] encodedCrl)
        {
            return Path.Combine(Folder(storeName, location), Convert.ToHexString(SHA1.HashData(encodedCrl)) + ".crl");
        }
    }
}
