// Stand-in for Microsoft.Win32's Registry, RegistryKey and RegistryValueKind (Windows only in .NET): keys and values kept in ~/.sybetix/registry.xml.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Xml.Linq;

namespace Microsoft.Win32
{
    /// <summary>
    /// Imitates the Windows registry with one XML file in the user profile. Each read loads the
    /// file again, and each change goes through Update, which holds a lock file across processes
    /// and replaces the file whole. Key and value names match case-insensitively. Certificate store
    /// keys are answered from the .NET X509 store directories and machine stores, and deleting one
    /// also deletes its directory and revocation lists. Only string and DWord values are kept.
    /// </summary>
    public enum RegistryValueKind
    {
        Unknown = 0,
        String = 1,
        DWord = 4,
    }

    public static class Registry
    {
        /// <summary>
        /// Both base keys are read-only here, so DeleteSubKeyTree or a value set on them throws
        /// UnauthorizedAccessException. On Windows, Registry.CurrentUser and Registry.LocalMachine
        /// are writable.
        /// </summary>
        public static readonly RegistryKey CurrentUser = new RegistryKey("HKEY_CURRENT_USER", false);
        public static readonly RegistryKey LocalMachine = new RegistryKey("HKEY_LOCAL_MACHINE", false);

        /// <summary>
        /// Only HKEY_CURRENT_USER and HKEY_LOCAL_MACHINE are known base keys here. Windows also
        /// accepts HKEY_CLASSES_ROOT, HKEY_USERS and HKEY_CURRENT_CONFIG, which throw
        /// ArgumentException in this stub.
        /// </summary>
        private static RegistryKey Root(string keyName, out string subKey)
        {
            if (keyName == null)
                throw new ArgumentNullException(nameof(keyName));
            int slash = keyName.IndexOf('\\');
            string root = slash < 0 ? keyName : keyName.Substring(0, slash);
            subKey = slash < 0 ? string.Empty : keyName.Substring(slash + 1);
            foreach (RegistryKey key in new[] { CurrentUser, LocalMachine })
                if (string.Equals(key.Name, root, StringComparison.OrdinalIgnoreCase))
                    return key;
            throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Registry key name must start with a valid base key name: '{0}'.", keyName), nameof(keyName));
        }

        /// <summary>The value under the full key name; null when the key does not exist, defaultValue when the value does not.</summary>
        public static object GetValue(string keyName, string valueName, object defaultValue)
        {
            string subKey;
            using (RegistryKey key = Root(keyName, out subKey).OpenSubKey(subKey))
                return key == null ? null : key.GetValue(valueName, defaultValue);
        }

        public static void SetValue(string keyName, string valueName, object value)
        {
            SetValue(keyName, valueName, value, RegistryValueKind.Unknown);
        }

        /// <summary>Sets the value under the full key name, making the key where it is missing.</summary>
        public static void SetValue(string keyName, string valueName, object value, RegistryValueKind valueKind)
        {
            string subKey;
            using (RegistryKey key = Root(keyName, out subKey).CreateSubKey(subKey))
                key.SetValue(valueName, value, valueKind);
        }
    }

    /// <summary>
    /// A key of the file-backed registry. Every call reads the file afresh and every change writes it back, so a value set in
    /// one process is read in the next. The certificate stores (HKEY_CURRENT_USER\Software\Microsoft\SystemCertificates\name)
    /// are the X509Store directories of .NET on this system, as on Windows they are these keys, and their revocation lists go
    /// with them; the machine's (HKEY_LOCAL_MACHINE\...) are the machine stores that .NET opens here.
    /// </summary>
    public sealed class RegistryKey : IDisposable
    {
        private const string CertificateStoresKey = @"HKEY_CURRENT_USER\Software\Microsoft\SystemCertificates";
        private const string MachineCertificateStoresKey = @"HKEY_LOCAL_MACHINE\Software\Microsoft\SystemCertificates";
        private static readonly object FileLock = new object();
        private readonly bool _writable;

        internal RegistryKey(string name, bool writable)
        {
            Name = name;
            _writable = writable;
        }

        public string Name { get; }

        private static string FilePath
        {
            get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".sybetix", "registry.xml"); }
        }

        private static string CertificateStoresDirectory
        {
            get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".dotnet", "corefx", "cryptography", "x509stores"); }
        }

        private static XElement Load()
        {
            string path = FilePath;
            for (int attempt = 0; ; attempt++)
            {
                try
                {
                    return File.Exists(path) ? XElement.Load(path) : new XElement("registry");
                }
                catch (IOException) when (attempt < 20)
                {
                    Thread.Sleep(50);
                }
            }
        }

        /// <summary>
        /// Changes the tree under a lock file that other processes respect too, then writes it to a temporary file moved over
        /// the old one, so a reader never sees half a file. The change returns whether it changed anything.
        /// </summary>
        private static void Update(Func<XElement, bool> change)
        {
            string path = FilePath;
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            lock (FileLock)
            {
                for (int attempt = 0; ; attempt++)
                {
                    try
                    {
                        using (new FileStream(path + ".lock", FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.None))
                        {
                            XElement root = Load();
                            if (change(root))
                            {
                                string temp = path + "." + Environment.ProcessId.ToString(CultureInfo.InvariantCulture) + ".tmp";
                                root.Save(temp);
                                File.Move(temp, path, true);
                            }
                            return;
                        }
                    }
                    catch (IOException) when (attempt < 100)
                    {
                        Thread.Sleep(20);
                    }
                }
            }
        }

        private static XElement Find(XElement root, string name, bool create)
        {
            XElement node = root;
            foreach (string part in name.Split(new[] { '\\' }, StringSplitOptions.RemoveEmptyEntries))
            {
                XElement child = node.Elements("key").FirstOrDefault(e => string.Equals((string)e.Attribute("name"), part, StringComparison.OrdinalIgnoreCase));
                if (child == null)
                {
                    if (!create)
                        return null;
                    child = new XElement("key", new XAttribute("name", part));
                    node.Add(child);
                }
                node = child;
            }
            return node;
        }

        private string Child(string subKey)
        {
            if (subKey == null)
                throw new ArgumentNullException("name");
            subKey = subKey.Trim('\\');
            return subKey.Length == 0 ? Name : Name + "\\" + subKey;
        }

        private static IEnumerable<string> MachineStores()
        {
            var names = new List<string>();
            foreach (StoreName name in Enum.GetValues(typeof(StoreName)))
                using (var store = new X509Store(name, StoreLocation.LocalMachine))
                    try
                    {
                        store.Open(OpenFlags.ReadOnly | OpenFlags.OpenExistingOnly);
                        names.Add(store.Name);
                    }
                    catch (CryptographicException)
                    {
                    }
            return names;
        }

        private bool IsCertificateStore(string name, out string directory)
        {
            directory = null;
            if (!name.StartsWith(CertificateStoresKey + "\\", StringComparison.OrdinalIgnoreCase))
                return false;
            string store = name.Substring(CertificateStoresKey.Length + 1);
            directory = store.IndexOf('\\') < 0 ? Path.Combine(CertificateStoresDirectory, store.ToLowerInvariant()) : null;
            return directory != null;
        }

        /// <summary>The subkey, or null where it does not exist.</summary>
        public RegistryKey OpenSubKey(string name)
        {
            return OpenSubKey(name, false);
        }

        public RegistryKey OpenSubKey(string name, bool writable)
        {
            string full = Child(name);
            string store;
            bool exists;
            lock (FileLock)
                exists = Find(Load(), full, false) != null ||
                         (IsCertificateStore(full, out store) ? Directory.Exists(store) : string.Equals(full, CertificateStoresKey, StringComparison.OrdinalIgnoreCase) && Directory.Exists(CertificateStoresDirectory)) ||
                         string.Equals(full, MachineCertificateStoresKey, StringComparison.OrdinalIgnoreCase);
            return exists ? new RegistryKey(full, writable) : null;
        }

        /// <summary>
        /// Internal here, and it creates a key under any parent, even one opened read-only, which
        /// is how Registry.SetValue gets past its read-only base keys. On Windows, CreateSubKey on
        /// a read-only parent throws UnauthorizedAccessException.
        /// </summary>
        internal RegistryKey CreateSubKey(string name)
        {
            string full = Child(name);
            Update(root => Find(root, full, false) == null && Find(root, full, true) != null);
            return new RegistryKey(full, true);
        }

        public string[] GetSubKeyNames()
        {
            var names = new List<string>();
            lock (FileLock)
            {
                XElement node = Find(Load(), Name, false);
                if (node != null)
                    names.AddRange(node.Elements("key").Select(e => (string)e.Attribute("name")));
            }
            if (string.Equals(Name, CertificateStoresKey, StringComparison.OrdinalIgnoreCase) && Directory.Exists(CertificateStoresDirectory))
            {
                foreach (string store in Directory.GetDirectories(CertificateStoresDirectory).Select(Path.GetFileName))
                    if (!names.Contains(store, StringComparer.OrdinalIgnoreCase))
                        names.Add(store);
            }
            if (string.Equals(Name, MachineCertificateStoresKey, StringComparison.OrdinalIgnoreCase))
                names.AddRange(MachineStores().Where(store => !names.Contains(store, StringComparer.OrdinalIgnoreCase)));
            return names.ToArray();
        }

        /// <summary>Deletes the subkey and all below it; throws where it does not exist.</summary>
        public void DeleteSubKeyTree(string subkey)
        {
            if (!_writable)
                throw new UnauthorizedAccessException("Cannot write to the registry key.");
            string full = Child(subkey);
            bool deleted = false;
            Update(root =>
            {
                XElement node = Find(root, full, false);
                if (node == null || node == root)
                    return false;
                node.Remove();
                return deleted = true;
            });
            string store;
            if (IsCertificateStore(full, out store) && Directory.Exists(store))
            {
                Directory.Delete(store, true);
                deleted = true;
            }
            if (store != null)
                deleted |= SybeTix.Stubs.Pki.CrlStore.Delete(Path.GetFileName(store), StoreLocation.CurrentUser);
            if (!deleted)
                throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Cannot delete a subkey tree because the subkey does not exist: '{0}'.", subkey), nameof(subkey));
        }

        internal object GetValue(string name, object defaultValue)
        {
            XElement value;
            lock (FileLock)
            {
                XElement node = Find(Load(), Name, false);
                value = node == null ? null : node.Elements("value").FirstOrDefault(e => string.Equals((string)e.Attribute("name"), name ?? string.Empty, StringComparison.OrdinalIgnoreCase));
            }
            if (value == null)
                return defaultValue;
            switch ((RegistryValueKind)Enum.Parse(typeof(RegistryValueKind), (string)value.Attribute("kind")))
            {
                case RegistryValueKind.DWord:
                    return int.Parse(value.Value, CultureInfo.InvariantCulture);
                default:
                    return value.Value;
            }
        }

        /// <summary>Sets a value; with kind Unknown an int is a DWord and anything else its string.</summary>
        internal void SetValue(string name, object value, RegistryValueKind kind)
        {
            if (value == null)
                throw new ArgumentNullException(nameof(value));
            if (!_writable)
                throw new UnauthorizedAccessException("Cannot write to the registry key.");
            // A byte[] or string[] becomes a String here, written through Convert.ToString as its
            // type name. Windows stores them as Binary and MultiString values.
            if (kind == RegistryValueKind.Unknown)
                kind = value is int ? RegistryValueKind.DWord : RegistryValueKind.String;
            var element = new XElement("value", new XAttribute("name", name ?? string.Empty), new XAttribute("kind", kind.ToString()));
            switch (kind)
            {
                case RegistryValueKind.DWord:
                    element.Value = Convert.ToInt32(value, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
                    break;
                default:
                    element.Value = Convert.ToString(value, CultureInfo.InvariantCulture);
                    break;
            }
            Update(root =>
            {
                XElement node = Find(root, Name, true);
                node.Elements("value").Where(e => string.Equals((string)e.Attribute("name"), name ?? string.Empty, StringComparison.OrdinalIgnoreCase)).Remove();
                node.Add(element);
                return true;
            });
        }

        public void Dispose()
        {
        }
    }
}
