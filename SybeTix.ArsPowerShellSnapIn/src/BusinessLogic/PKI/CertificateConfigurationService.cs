/*
 * Turns a parameter collection, which callers build by merging the command's parameters with a
 * per-record collection, into the configuration objects the certificate commands act on: store
 * search and creation settings, the certificate source, filters, export/import options, publishing
 * options and removal options. Each getter reads entries by ParameterId through parameters.Get. An
 * entry whose IsEmpty is set falls back to a default instead of being cast, and the Resolve
 * helpers keep that rule in one place. Only GetRawCertificateData uses the interop service, to
 * read a file. The configuration classes below carry the results.
 */
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters;
using System.Security.Cryptography.X509Certificates;
using System;
using SybeTix.ArsPowerShellSnapIn.Utility;
using SybeTix.ArsPowerShellSnapIn.Interop;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using SybeTix.ArsPowerShellSnapIn.UI;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.PKI
{
    /// <summary>
    /// Each method reads only the collection it is given, and the one field is the interop service,
    /// so one instance can serve every record without carrying state between calls.
    /// </summary>
    internal class CertificateConfigurationService : ICertificateConfigurationService
    {
        #region Constructors
        /// <summary>
        /// The interop service is kept for GetRawCertificateData, which uses it to read certificate
        /// bytes from a file path.
        /// </summary>
        public CertificateConfigurationService(ICertificateInteropService interop)
        {
            this.interop = interop;
        }
        #endregion

        #region Public methods

        StoreSearchConfig ICertificateConfigurationService.GetStoreSearchConfig(IParameterCollection parameters)
        {

            var locationParam = parameters.Get(ParameterId.StoreLocation);
            // Without StoreLocation the search runs in CurrentUser.
            var location = locationParam.IsEmpty ? StoreLocation.CurrentUser : (StoreLocation)locationParam.Value;

            var storeNameParam = parameters.Get(ParameterId.StoreName);
            // An absent StoreName gives an empty name list rather than null, so consumers can
            // enumerate it without a check.
            var names = storeNameParam.IsEmpty ? Enumerable.Empty<string>() : (IEnumerable<string>)storeNameParam.Value;

            //handle store name and location through fake .Store
            var storeParam = parameters.Get(ParameterId.Store);
            // A supplied Store object replaces both the name list and the location, even when
            // StoreName or StoreLocation were also given. For example, StoreName "My" plus a Store
            // for "Root" in LocalMachine yields names {"Root"} and LocalMachine.
            if (!storeParam.IsEmpty)
            {
                var store = (X509CertificateStoreUI)storeParam.Value;
                names = new[] { store.Name };
                location = store.Location;
            }

            var config = new StoreSearchConfig(names, location);
            return config;
        }

        StoreCreateConfig ICertificateConfigurationService.GetStoreCreateConfig(IParameterCollection parameters)
        {
            var locationParam = parameters.Get(ParameterId.StoreLocation);
            // Same CurrentUser default as the search config.
            var location = locationParam.IsEmpty ? StoreLocation.CurrentUser : (StoreLocation)locationParam.Value;

            var storeNameParam = parameters.Get(ParameterId.StoreName);
            // The name is cast without an IsEmpty check, so this method expects StoreName to be
            // present, and a non-string value makes the cast throw InvalidCastException.
            // CreateLocalStoreService passes this name straight to interop.CreateLocalStore.
            var name = (string)storeNameParam.Value;

            var config = new StoreCreateConfig(name, location);
            return config;
        }

        StoreConfig ICertificateConfigurationService.GetStoreConfig(IParameterCollection parameters)
        {
            // The certificate source comes from the first present parameter in a fixed order:
            // Store, DirectoryObject, NativeCertificate, SourceCertificate, then Signature. Only
            // one branch runs, so a collection holding both a Store and a DirectoryObject
            // describes the local store. InputObject keeps the original argument alongside the
            // store description.
            var storeParam = parameters.Get(ParameterId.Store);
            if (!storeParam.IsEmpty)
            {
                var store = (X509CertificateStoreUI)storeParam.Value;
                return new StoreConfig(store.Name, store.Location) { InputObject = store };
            }

            var directoryObjectParam = parameters.Get(ParameterId.DirectoryObject);
            if (!directoryObjectParam.IsEmpty)
            {
                var obj = (IGenericDirectoryObject)directoryObjectParam.Value;
                // A directory object is described through its cache, giving an ADObject store
                // config.
                return new StoreConfig(obj.Cache) { InputObject = obj };
            }

            var nativeCertificateParam = parameters.Get(ParameterId.NativeCertificate);
            if (!nativeCertificateParam.IsEmpty)
            {
                var cert = (X509Certificate2)nativeCertificateParam.Value;
                return new StoreConfig(cert) { InputObject = cert };
            }

            var targetCertificateParam = parameters.Get(ParameterId.SourceCertificate);
            if (!targetCertificateParam.IsEmpty)
            {
                var cert = (X509CertificateUI)targetCertificateParam.Value;
                // The UI wrapper is unwrapped to its ICertificate implementation, while
                // InputObject keeps the wrapper itself.
                return new StoreConfig(cert.ImplementationObject) { InputObject = cert };
            }

            var signatureParam = parameters.Get(ParameterId.Signature);
            if (!signatureParam.IsEmpty)
            {
                var signTarget = (System.Management.Automation.Signature)signatureParam.Value;
                // A Signature with no signer certificate yields null. GetCertificateService checks
                // for null and returns its state without writing any output.
                if (signTarget.SignerCertificate == null)
                    return null; //zero config means that there is no environment to look for certificates

                return new StoreConfig(signTarget.SignerCertificate) { InputObject = signTarget };
            }

            // Reached only when none of the five source parameters is present.
            throw new ArgumentException("Invalid paramneters", "parameters");
        }

        IEnumerable<ICertificate> ICertificateConfigurationService.GetInputCertificates(IParameterCollection parameters)
        {
            var certParam = parameters.Get(ParameterId.Certificate);
            // The array is cast with as and projected lazily, so each wrapper's
            // ImplementationObject is read only when the result is enumerated. An absent
            // Certificate parameter gives an empty sequence.
            if (!certParam.IsEmpty)
                return (certParam.Value as X509CertificateUI[]).Select(cert => cert.ImplementationObject);
            return Enumerable.Empty<ICertificate>();
        }

        public IEnumerable<ICRLInfo> GetInputCRL(IParameterCollection parameters)
        {
            var crlParam = parameters.Get(ParameterId.CertificateRevocationList);
            // Same lazy projection as GetInputCertificates, applied to CRL wrappers.
            if (!crlParam.IsEmpty)
                return (crlParam.Value as CertificateRevocationListUI[]).Select(cert => cert.ImplementationObject);
            return Enumerable.Empty<ICRLInfo>();
        }
        IFilterConfig ICertificateConfigurationService.GetFilterConfig(IParameterCollection parameters)
        {
            // Each filter property comes from one parameter. String criteria use
            // ResolveReferenceArray, so both an absent parameter and a present null become an
            // empty sequence. The bool? criteria default to null. The two key usage criteria
            // default to the cast constant (X509KeyUsageFlags)9999999 when their parameter is
            // absent. AnyEnhancedKeyUsages and Version go through ResolveArray instead, which
            // returns null for a present null value.
            var filter = new FilterConfig()
            {
                FriendlyName = ResolveReferenceArray<string>(parameters, ParameterId.FriendlyNameFilter),
                AllEnhancedKeyUsages = ResolveReferenceArray<string>(parameters, ParameterId.AllEnhancedKeyUsagesFilter),
                AllKeyUsages = ResolveValue<X509KeyUsageFlags>(parameters, ParameterId.AllKeyUsagesFilter, (X509KeyUsageFlags)9999999),
                AnyEnhancedKeyUsages = ResolveArray<String>(parameters, ParameterId.AnyEnhancedKeyUsagesFilter),
                AnyKeyUsages = ResolveValue(parameters, ParameterId.AnyKeyUsagesFilter, (X509KeyUsageFlags)9999999),
                IsCertificateAuthority = ResolveValue<bool?>(parameters, ParameterId.IsCertificateAuthorityFilter, null),
                IsExpired = ResolveValue<bool?>(parameters, ParameterId.IsExpiredFilter, null),
                IssuedBy = ResolveReferenceArray<string>(parameters, ParameterId.IssuedByFilter),
                IssuerDN = ResolveReferenceArray<string>(parameters, ParameterId.IssuerDNFilter),
                IssuedTo = ResolveReferenceArray<string>(parameters, ParameterId.IssuedToFilter),
                SubjectDN = ResolveReferenceArray<string>(parameters, ParameterId.SubjectDNFilter),
                IsValid = ResolveValue<bool?>(parameters, ParameterId.IsValidFilter, null),
                IsTimeValid = ResolveValue<bool?>(parameters, ParameterId.CertTimeValidFilter, null),
                IsChainValid = ResolveValue<bool?>(parameters, ParameterId.CertChainValidFilter, null),
                KeyAlgorithm = ResolveReferenceArray<string>(parameters, ParameterId.KeyAlgorithmFilter),
                SKI = ResolveReferenceArray<string>(parameters, ParameterId.SKIFilter),
                Template = ResolveReferenceArray<string>(parameters, ParameterId.TemplateFilter),
                SignatureAlgorithm = ResolveReferenceArray<string>(parameters, ParameterId.SignatureAlgorithmFilter),
                Thumbprint = ResolveReferenceArray<string>(parameters, ParameterId.ThumbprintFilter),
                PublicKey = ResolveReferenceArray<string>(parameters, ParameterId.PublicKeyFilter),
                Version = ResolveArray<int>(parameters, ParameterId.VersionFilter),
                KeyAlgorithmParameters = ResolveReferenceArray<string>(parameters, ParameterId.KeyAlgorithmParametersFilter),
                SerialNumber = ResolveReferenceArray<string>(parameters, ParameterId.SerialNumberFilter),
                HasPrivateKey = ResolveValue<bool?>(parameters, ParameterId.HasPrivateKeyFilter, null),
                Revoked = ResolveValue<bool?>(parameters, ParameterId.RevokedFilter, null),
                PrivateKeyExportable = ResolveValue<bool?>(parameters, ParameterId.PrivateKeyExportableFilter, null),
                PrivateKeyProtected = ResolveValue<bool?>(parameters, ParameterId.PrivateKeyProtectedFilter, null)
            };

            return filter;
        }

        public IExportImportConfig GetExportImportConfig(IParameterCollection parameters)
        {
            // Without their parameters, format defaults to Cert, mode to Single and import flags
            // to DefaultKeySet, while password and file default to null.
            var format = ResolveValue<ExportFormat>(parameters, ParameterId.CertificateExportFormat, ExportFormat.Cert);
            var password = ResolveValue<System.Security.SecureString>(parameters, ParameterId.CertificatePassword, null);
            var mode = ResolveValue(parameters, ParameterId.CertificateExportMode, ExportMode.Single);
            var importFlags = ResolveValue(parameters, ParameterId.ImportFlags, X509KeyStorageFlags.DefaultKeySet);
            var file = ResolveValue<string>(parameters, ParameterId.File, null);
            // Encoding depends on format: a Pfx export with no Encoding parameter gets Byte, an
            // explicit Encoding is used as given, and other formats default to Base64. For
            // example, Pfx with Encoding absent gives Byte, Cert with Encoding absent gives
            // Base64, and Pfx with Encoding Base64 keeps Base64.
            var encoding = format == ExportFormat.Pfx && parameters.Get(ParameterId.Encoding).IsEmpty ? 
                CertificateEncoding.Byte :
                ResolveValue<CertificateEncoding>(parameters, ParameterId.Encoding, CertificateEncoding.Base64);

            return new ExportImportConfig(format, password, mode, encoding, importFlags, file);
        }

        public byte[] GetRawCertificateData(IParameterCollection parameters)
        {
            var binaryParam = parameters.Get(ParameterId.CertificateData);
            var fileParam = parameters.Get(ParameterId.File);

            // When File is present the bytes come from interop.ReadFromFile and CertificateData is
            // ignored; otherwise BytesFromObject converts the CertificateData value.
            var rawData = fileParam.IsEmpty ? BytesFromObject(binaryParam.Value) : interop.ReadFromFile(fileParam.Value as string);

            // The bytes are decoded as text only to test whether they hold base64, possibly
            // wrapped in armor lines that begin with dashes.
            var asText = DecodeText(rawData);

            //remove comments
            asText = StripComments(asText);

            // If the stripped text decodes as base64, the decoded bytes replace the raw ones,
            // because Convert.FromBase64String skips the newline and carriage-return characters
            // StripComments leaves in. A file with -----BEGIN and -----END lines around a base64
            // body therefore returns the decoded certificate bytes. Binary input that fails to
            // decode is returned unchanged through the catch below.
            try
            {
                rawData = Convert.FromBase64String(asText);
            }
            catch (FormatException)
            {
                //not everything can be converted from base64
            }

            return rawData;
        }

        public IPublishConfig GetPublishConfig(IParameterCollection parameters)
        {
            var containers = ResolveArray<CAContainerType>(parameters, ParameterId.CAContainer);
            var publish = ResolveValue(parameters, ParameterId.PublishCertificate, false);

            // Requesting PublishCertificate adds SubCA to the container list when it is missing.
            // For example, no CAContainer with PublishCertificate true gives containers {SubCA},
            // and a list already holding SubCA gets no second entry.
            if (!containers.Contains(CAContainerType.SubCA))
            {
                if (publish)
                    containers = containers.Concat(new[] { CAContainerType.SubCA });
            }

            var config = new PublishConfig()
            {
                Containers = containers,
                CA = ResolveArray<string>(parameters, ParameterId.CAName),
                ForestDN = ResolveValue<string>(parameters, ParameterId.Forest, null),
                Force = ResolveValue(parameters, ParameterId.Force, false),
                Publish = publish,
                CrossCertificate = ResolveValue(parameters, ParameterId.CrossCertificate, false),
            };

            return config;
        }

        public RemoveCertConfig GetRemoveCertConfig(IParameterCollection parameters)
        {
            // RemovePrivateKey defaults to false, so private keys are kept unless the parameter is
            // given.
            var removePrivateKeys = ResolveValue(parameters, ParameterId.RemovePrivateKey, false);

            var config = new RemoveCertConfig(removePrivateKeys);
            return config;
        }

        #endregion

        #region Non-public methods
        /// <summary>
        /// Read only by GetRawCertificateData.
        /// </summary>
        private readonly ICertificateInteropService interop;

        /// <summary>
        /// For reference-type items, an absent parameter gives an empty sequence and a present null
        /// gives an empty array. Any other value is cast with as, which yields null when the value
        /// is not an IEnumerable&lt;T&gt;.
        /// </summary>
        private static IEnumerable<T> ResolveReferenceArray<T>(IParameterCollection parameters, ParameterId id) where T : class
        {
            var param = parameters.Get(id);
            if (!param.IsEmpty)
                return param.Value == null ? new T[0] : param.Value as IEnumerable<T>; //null == empty
            return Enumerable.Empty<T>();
        }

        /// <summary>
        /// Unlike ResolveReferenceArray there is no null check, so a present null value comes back
        /// as null, while an absent parameter still gives an empty sequence. It also serves
        /// value-type items such as int and CAContainerType.
        /// </summary>
        private static IEnumerable<T> ResolveArray<T>(IParameterCollection parameters, ParameterId id)
        {
            var param = parameters.Get(id);
            if (!param.IsEmpty)
                return param.Value as IEnumerable<T>;
            return Enumerable.Empty<T>();
        }

        /// <summary>
        /// The stored value is cast directly to T, so a value of another type throws
        /// InvalidCastException. The default applies only when the parameter is absent, not when
        /// its value is null, and unboxing a present null into a non-nullable value type throws
        /// NullReferenceException.
        /// </summary>
        private static T ResolveValue<T>(IParameterCollection parameters, ParameterId id, T defaultValue)
        {
            var param = parameters.Get(id);
            if (!param.IsEmpty)
                return (T)param.Value;
            return defaultValue;
        }

        private static byte[] BytesFromObject(object certData)
        {
            // PowerShell may hand values over wrapped in PSObject, so the wrapper is replaced by
            // its BaseObject before the type checks.
            if (certData is System.Management.Automation.PSObject)
            {
                certData = (certData as System.Management.Automation.PSObject).BaseObject;
            }

            if (certData is string)
            {
                // A string is treated as base64 and decoded here. A string that is not base64
                // throws FormatException from this method, outside the try in
                // GetRawCertificateData.
                return Convert.FromBase64String(certData as string);
            }

            // Anything else must be a byte[] or an object[] whose elements, after PSObject
            // unwrapping, are boxed bytes. An element of another type, such as a boxed int, makes
            // Cast<byte> throw InvalidCastException.
            var asBytes = certData is byte[] ? (byte[])certData :
                ((object[])certData).
                Select(x => x is System.Management.Automation.PSObject ? (x as System.Management.Automation.PSObject).BaseObject : x).
                Cast<byte>().ToArray();

            return asBytes;
        }

        private static string DecodeText(byte[] data)
        {
            // Inputs shorter than four bytes are read as ASCII without a byte-order-mark check,
            // which keeps the indexed checks below within bounds.
            if (data.Length < 4)
                return System.Text.Encoding.ASCII.GetString(data);
            // The checks look for a leading byte-order mark: EF BB BF for UTF-8, FE FF and FF FE
            // for big- and little-endian UTF-16, 00 00 FE FF and FF FE 00 00 for UTF-32, and 2B 2F
            // 76 for UTF-7. The matched mark is skipped by passing an offset, except for UTF-7,
            // where the whole array is decoded.
            if (data[0] == 0xEF && data[1] == 0xBB && data[2] == 0xBF)
                return System.Text.Encoding.UTF8.GetString(data, 3, data.Length - 3);
            if (data[0] == 0xFE && data[1] == 0xFF)
                return new System.Text.UnicodeEncoding(true, true).GetString(data, 2, data.Length - 2);
            if (data[0] == 0xFF && data[1] == 0xFE)
                return new System.Text.UnicodeEncoding(false, true).GetString(data, 2, data.Length - 2);
            if (data[0] == 0x00 && data[1] == 0x00 && data[2] == 0xFE && data[3] == 0xFF)
                return new System.Text.UTF32Encoding(true, true).GetString(data, 4, data.Length - 4);
            if (data[0] == 0xFF && data[1] == 0xFE && data[2] == 0x00 && data[3] == 0x00)
                return new System.Text.UTF32Encoding(false, true).GetString(data, 4, data.Length - 4);
            if (data[0] == 0x2B && data[1] == 0x2F && data[2] == 0x76)
                return System.Text.Encoding.UTF7.GetString(data);
            // Data without a recognized mark is read as ASCII.
            return System.Text.Encoding.ASCII.GetString(data);
        }

        private static string StripComments(string str)
        {
            // Splits on '\n', drops every line that begins with five dashes, and rejoins the rest
            // with '\n' after each one, including the last, while any '\r' from CRLF text stays on
            // its line. For example, "-----BEGIN X-----\nAAAA\n-----END X-----\n" splits into four
            // pieces, keeps "AAAA" and the trailing empty piece, and becomes "AAAA\n\n".
            return str.Split('\n').Where(x => !x.StartsWith("-----")).Aggregate(new StringBuilder(), (sb, x) => sb.Append(x).Append('\n')).ToString();
        }
        #endregion
    }

    #region Configuration classes

    /// <summary>
    /// Result of GetStoreSearchConfig: a possibly empty set of store names and one location.
    /// </summary>
    public sealed class StoreSearchConfig
    {
        public StoreSearchConfig(IEnumerable<string> name, StoreLocation location)
        {
            Name = name;
            Location = location;
        }

        public IEnumerable<string> Name { get; private set; }
        public StoreLocation Location { get; private set; }
    }

    /// <summary>
    /// Result of GetStoreCreateConfig: one store name and the location to create it in.
    /// </summary>
    public sealed class StoreCreateConfig
    {
        public StoreCreateConfig(string name, StoreLocation location)
        {
            Name = name;
            Location = location;
        }

        public string Name { get; private set; }
        public StoreLocation Location { get; private set; }
    }

    /// <summary>
    /// Each constructor sets StoreType and only its matching payload field, leaving the other
    /// payload fields at their defaults. Readers should check StoreType before reading the payload
    /// properties.
    /// </summary>
    public sealed class StoreConfig
    {
        //single
        public StoreConfig(IObjectCache targetObject)
        {
            storeType = StoreType.ADObject;
            this.targetObject = targetObject;
        }

        public StoreConfig(string storeName, StoreLocation storeLocation)
        {
            storeType = StoreType.LocalStore;
            this.storeName = storeName;
            this.storeLocation = storeLocation;
        }

        public StoreConfig(X509Certificate2 nativeCertificate)
        {
            storeType = StoreType.NativeCertificate;
            this.nativeCertificate = nativeCertificate;
        }

        public StoreConfig(ICertificate certificate)
        {
            storeType = StoreType.Certificate;
            this.certificate = certificate;
        }

        public StoreType StoreType { get { return storeType; } }
        public IObjectCache TargetObject { get { return targetObject; } }
        public String StoreName { get { return storeName; } }
        public StoreLocation StoreLocation { get { return storeLocation; } }
        public X509Certificate2 NativeCertificate { get { return nativeCertificate; } }
        public ICertificate Certificate { get { return certificate; } }
        /// <summary>
        /// Set by GetStoreConfig to the object the caller passed in, such as the Store wrapper,
        /// directory object, certificate or Signature.
        /// </summary>
        public object InputObject { get; internal set; }

        public override string ToString()
        {
            // The ADObject case reads the path through targetObject, and any StoreType outside the
            // four handled cases falls through to NotImplementedException.
            switch (storeType)
            {
                case StoreType.ADObject:
                    return String.Format("[AD Object] {0}", targetObject.Path);
                case StoreType.LocalStore:
                    return String.Format("[Name] {0} [Location] {1}", storeName, storeLocation);
                case StoreType.NativeCertificate:
                    return "[Native Certificate]";
                case StoreType.Certificate:
                    return "[Certificate]";
            }
            throw new NotImplementedException();
        }

        private readonly StoreType storeType;
        private readonly IObjectCache targetObject;
        private readonly String storeName;
        private readonly StoreLocation storeLocation;
        private readonly X509Certificate2 nativeCertificate;
        private readonly ICertificate certificate;
    }

    /// <summary>
    /// Holds the criteria built by GetFilterConfig for the filtering service. The setters are
    /// internal, so only this assembly fills them.
    /// </summary>
    public sealed class FilterConfig : IFilterConfig
    {
        public IEnumerable<string> FriendlyName { get; internal set; }
        public IEnumerable<string> IssuedTo { get; internal set; }
        public IEnumerable<string> IssuedBy { get; internal set; }
        public IEnumerable<string> IssuerDN { get; internal set; }
        public IEnumerable<string> SubjectDN { get; internal set; }
        public IEnumerable<string> SerialNumber { get; internal set; }
        public IEnumerable<string> Thumbprint { get; internal set; }
        public IEnumerable<string> PublicKey { get; internal set; }
        public IEnumerable<string> KeyAlgorithm { get; internal set; }
        public IEnumerable<string> KeyAlgorithmParameters { get; internal set; }
        public IEnumerable<string> SignatureAlgorithm { get; internal set; }
        public IEnumerable<string> SKI { get; internal set; }
        public IEnumerable<string> Template { get; internal set; }
        public X509KeyUsageFlags AllKeyUsages { get; internal set; }
        public X509KeyUsageFlags AnyKeyUsages { get; internal set; }
        public IEnumerable<string> AllEnhancedKeyUsages { get; internal set; }
        public IEnumerable<string> AnyEnhancedKeyUsages { get; internal set; }
        public IEnumerable<int> Version { get; internal set; }
        public bool? IsExpired { get; internal set; }
        public bool? IsValid { get; internal set; }
        public bool? IsTimeValid { get; internal set; }
        public bool? IsChainValid { get; internal set; }
        public bool? IsCertificateAuthority { get; internal set; }
        public bool? HasPrivateKey { get; internal set; }
        /// <summary>
        /// Now reads the clock on every access, so two reads during one filtering pass can differ.
        /// </summary>
        public DateTime Now { get { return DateTime.Now; } }
        public bool? Revoked { get; internal set; }
        public bool? PrivateKeyProtected { get; internal set; }
        public bool? PrivateKeyExportable { get; internal set; }
    }

    #region Certificate export/import

    /// <summary>
    /// Fields are readonly and set once in the constructor. Format and Password are implemented
    /// explicitly, so they are reachable only through IExportImportConfig, while the other four are
    /// also public on the class.
    /// </summary>
    public sealed class ExportImportConfig : IExportImportConfig
    {
        public ExportImportConfig(
        ExportFormat format,
        System.Security.SecureString password,
        ExportMode mode,
        CertificateEncoding encoding,
        X509KeyStorageFlags importFlags,
        String file)
        {
            this.format = format;
            this.file = file;
            this.importFlags = importFlags;
            this.encoding = encoding;
            this.mode = mode;
            this.password = password;
        }

        ExportFormat IExportImportConfig.Format { get { return format; } }
        public ExportMode Mode { get { return mode; } }
        public CertificateEncoding Encoding { get { return encoding; } }
        public X509KeyStorageFlags ImportFlags { get { return importFlags; } }
        System.Security.SecureString IExportImportConfig.Password { get { return password; } }
        public string File { get { return file; } }

        private readonly System.Security.SecureString password;
        private readonly ExportFormat format;
        private readonly ExportMode mode;
        private readonly CertificateEncoding encoding;
        private readonly X509KeyStorageFlags importFlags;
        private readonly String file;
    }
    #endregion

    #region Publishing
    /// <summary>
    /// Unlike the other configuration classes, every property has a public setter, and
    /// GetPublishConfig fills them with an object initializer.
    /// </summary>
    public sealed class PublishConfig : IPublishConfig
    {
        public IEnumerable<CAContainerType> Containers { get; set; }
        public IEnumerable<string> CA { get; set; }
        public string ForestDN { get; set; }
        public bool Force { get; set; }
        public bool Publish { get; set; }
        public bool CrossCertificate { get; set; }
    }
    #endregion

    #region Private key
    /// <summary>
    /// Result of GetRemoveCertConfig, carrying only the RemovePrivateKey choice.
    /// </summary>
    public sealed class RemoveCertConfig
    {
        public RemoveCertConfig(bool removePrivateKeys)
        {
            this.removePrivateKeys = removePrivateKeys;
        }

        public bool RemovePrivateKeys { get { return removePrivateKeys; } }

        private readonly bool removePrivateKeys;
    }
    #endregion

    #endregion
}
