/*
 * Declares the filter parameters shared by certificate cmdlets, each a property over one
 * ParameterId slot in the inherited Parameters. Setters store the bound value under that id, and
 * getters read it back through GetParamValue with a typed fallback. A consumer therefore finds all
 * filters in one collection keyed by id. The property types fix the stored kinds: string arrays
 * for text filters, an int array for versions, key-usage flags, and bool for the switches.
 */
using System.Management.Automation;
using System.Security.Cryptography.X509Certificates;

namespace SybeTix.ArsPowerShellSnapIn.Powershell.Cmdlets
{
    /// <summary>
    /// Shared filter parameters for certificate cmdlets. Every value goes into Parameters, so it
    /// applies to the whole invocation, not to each record. A parameter left unset reads as an
    /// empty array, None or false.
    /// </summary>
    public abstract class CertificateFilterBase : ParameterizedCmdlet
    {
        /// <summary>
        /// ValidateNotNull, unlike ValidateNotNullOrEmpty on most filters, lets an empty array or
        /// empty strings through for this filter.
        /// </summary>
        [ValidateNotNull]
        [Parameter]
        public string[] FriendlyName
        {
            // The fallback array is new on every call, so code that changes it leaves Parameters
            // unchanged.
            get { return GetParamValue<string[]>(BusinessLogic.ParameterId.FriendlyNameFilter, new string[] {}); }
            set { Parameters.Set(BusinessLogic.ParameterId.FriendlyNameFilter, value); }
        }

        /// <summary>
        /// ValidateNotNullOrEmpty makes PowerShell reject a null value, an empty array, or any null
        /// or empty element, so -IssuedTo "" fails at binding.
        /// </summary>
        [ValidateNotNullOrEmpty]
        [Parameter]
        public string[] IssuedTo
        {
            get { return GetParamValue<string[]>(BusinessLogic.ParameterId.IssuedToFilter, new string[] {}); }
            set { Parameters.Set(BusinessLogic.ParameterId.IssuedToFilter, value); }
        }

        [ValidateNotNullOrEmpty]
        [Parameter]
        public string[] IssuedBy
        {
            get { return GetParamValue<string[]>(BusinessLogic.ParameterId.IssuedByFilter, new string[] {}); }
            set { Parameters.Set(BusinessLogic.ParameterId.IssuedByFilter, value); }
        }

        /// <summary>
        /// No format is checked here for DNs, serial numbers, thumbprints or keys; each string is
        /// stored exactly as bound.
        /// </summary>
        [ValidateNotNullOrEmpty]
        [Parameter]
        public string[] IssuerDN
        {
            get { return GetParamValue<string[]>(BusinessLogic.ParameterId.IssuerDNFilter, new string[] {}); }
            set { Parameters.Set(BusinessLogic.ParameterId.IssuerDNFilter, value); }
        }

        [ValidateNotNullOrEmpty]
        [Parameter]
        public string[] SubjectDN
        {
           get { return GetParamValue<string[]>(BusinessLogic.ParameterId.SubjectDNFilter, new string[] {}); }
            set { Parameters.Set(BusinessLogic.ParameterId.SubjectDNFilter, value); }
        }

        [ValidateNotNullOrEmpty]
        [Parameter]
        public string[] SerialNumber
        {
            get { return GetParamValue<string[]>(BusinessLogic.ParameterId.SerialNumberFilter, new string[] {}); }
            set { Parameters.Set(BusinessLogic.ParameterId.SerialNumberFilter, value); }
        }

        [ValidateNotNullOrEmpty]
        [Parameter]
        public string[] Thumbprint
        {
            get { return GetParamValue<string[]>(BusinessLogic.ParameterId.ThumbprintFilter, new string[] {}); }
            set { Parameters.Set(BusinessLogic.ParameterId.ThumbprintFilter, value); }
        }

        [ValidateNotNullOrEmpty]
        [Parameter]
        public string[] PublicKey
        {
            get { return GetParamValue<string[]>(BusinessLogic.ParameterId.PublicKeyFilter, new string[] {}); }
            set { Parameters.Set(BusinessLogic.ParameterId.PublicKeyFilter, value); }
        }

        [ValidateNotNullOrEmpty]
        [Parameter]
        public string[] KeyAlgorithm
        {
            get { return GetParamValue<string[]>(BusinessLogic.ParameterId.KeyAlgorithmFilter, new string[] {}); }
            set { Parameters.Set(BusinessLogic.ParameterId.KeyAlgorithmFilter, value); }
        }

        /// <summary>
        /// The parameter filters are a separate id from KeyAlgorithm, so the two can be given
        /// independently.
        /// </summary>
        [ValidateNotNullOrEmpty]
        [Parameter]
        public string[] KeyAlgorithmParameters
        {
            get { return GetParamValue<string[]>(BusinessLogic.ParameterId.KeyAlgorithmParametersFilter, new string[] {}); }
            set { Parameters.Set(BusinessLogic.ParameterId.KeyAlgorithmParametersFilter, value); }
        }

        [ValidateNotNullOrEmpty]
        [Parameter]
        public string[] SignatureAlgorithm
        {
            get { return GetParamValue<string[]>(BusinessLogic.ParameterId.SignatureAlgorithmFilter, new string[] {}); }
            set { Parameters.Set(BusinessLogic.ParameterId.SignatureAlgorithmFilter, value); }
        }

        [ValidateNotNullOrEmpty]
        [Parameter]
        [Alias("ski")]
        public string[] SubjectKeyIdentifier
        {
            // The ski alias binds to this same property and id.
            get { return GetParamValue<string[]>(BusinessLogic.ParameterId.SKIFilter, new string[] {}); }
            set { Parameters.Set(BusinessLogic.ParameterId.SKIFilter, value); }
        }

        /// <summary>
        /// ValidateNotNull accepts an empty array or empty strings here, unlike the NotNullOrEmpty
        /// filters.
        /// </summary>
        [ValidateNotNull]
        [Parameter]
        public string[] Template
        {
            get { return GetParamValue<string[]>(BusinessLogic.ParameterId.TemplateFilter, new string[] {}); }
            set { Parameters.Set(BusinessLogic.ParameterId.TemplateFilter, value); }
        }

        /// <summary>
        /// Unset reads as an empty int array, never null.
        /// </summary>
        [ValidateNotNullOrEmpty]
        [Parameter]
        public int[] Version
        {
            // Each element is an int, so PowerShell converts or rejects non-numeric input before
            // the setter runs.
            get { return GetParamValue<int[]>(BusinessLogic.ParameterId.VersionFilter, new int[] {}); }
            set { Parameters.Set(BusinessLogic.ParameterId.VersionFilter, value); }
        }

        /// <summary>
        /// AllKeyUsages and AnyKeyUsage both default to None when not given, which is what tells an
        /// unset filter apart.
        /// </summary>
        [Parameter]
        public X509KeyUsageFlags AllKeyUsages
        {
            // X509KeyUsageFlags is a flags enum, so "DigitalSignature, KeyEncipherment" binds as
            // one combined value, and None is 0.
            get { return GetParamValue<X509KeyUsageFlags>(BusinessLogic.ParameterId.AllKeyUsagesFilter, X509KeyUsageFlags.None); }
            set { Parameters.Set(BusinessLogic.ParameterId.AllKeyUsagesFilter, value); }
        }

        [Parameter]
        public X509KeyUsageFlags AnyKeyUsage
        {
            // This is stored under its own id, apart from AllKeyUsages, so both can be set in one
            // call.
            get { return GetParamValue<X509KeyUsageFlags>(BusinessLogic.ParameterId.AnyKeyUsagesFilter, X509KeyUsageFlags.None); }
            set { Parameters.Set(BusinessLogic.ParameterId.AnyKeyUsagesFilter, value); }
        }

        /// <summary>
        /// Both enhanced-key-usage filters allow an empty array because they use ValidateNotNull
        /// only.
        /// </summary>
        [ValidateNotNull]
        [Parameter]
        public string[] AllEnhancedKeyUsages
        {
            get { return GetParamValue<string[]>(BusinessLogic.ParameterId.AllEnhancedKeyUsagesFilter, new string[] {}); }
            set { Parameters.Set(BusinessLogic.ParameterId.AllEnhancedKeyUsagesFilter, value); }
        }

        [Parameter]
        [ValidateNotNull]
        public string[] AnyEnhancedKeyUsage
        {
            get { return GetParamValue<string[]>(BusinessLogic.ParameterId.AnyEnhancedKeyUsagesFilter, new string[] {}); }
            set { Parameters.Set(BusinessLogic.ParameterId.AnyEnhancedKeyUsagesFilter, value); }
        }

        /// <summary>
        /// Switches are stored as plain bool, and the getter's default false stands for a switch
        /// that was not given.
        /// </summary>
        [Parameter]
        public SwitchParameter Expired
        {
            get { return GetParamValue<SwitchParameter>(BusinessLogic.ParameterId.IsExpiredFilter, false); }
            // The switch is stored as a bool through its explicit cast, so -Expired:$false stores
            // false rather than leaving the id unset.
            set { Parameters.Set(BusinessLogic.ParameterId.IsExpiredFilter, (bool)value); }
        }

        [Parameter]
        public SwitchParameter Valid
        {
            // As with Expired, both this and Expired can be given together; each keeps its own id.
            get { return GetParamValue<SwitchParameter>(BusinessLogic.ParameterId.IsValidFilter, false); }
            set { Parameters.Set(BusinessLogic.ParameterId.IsValidFilter, (bool)value); }
        }

        [Parameter]
        public SwitchParameter CertificateAuthority
        {
            get { return GetParamValue<SwitchParameter>(BusinessLogic.ParameterId.IsCertificateAuthorityFilter, false); }
            set { Parameters.Set(BusinessLogic.ParameterId.IsCertificateAuthorityFilter, (bool)value); }
        }

        [Parameter]
        public SwitchParameter Revoked
        {
            get { return GetParamValue<SwitchParameter>(BusinessLogic.ParameterId.RevokedFilter, false); }
            set { Parameters.Set(BusinessLogic.ParameterId.RevokedFilter, (bool)value); }
        }

        [Parameter]
        public SwitchParameter PrivateKeyProtected
        {
            // The two private-key switches map to separate ids, so a cmdlet can ask for either or
            // both.
            get { return GetParamValue<SwitchParameter>(BusinessLogic.ParameterId.PrivateKeyProtectedFilter, false); }
            set { Parameters.Set(BusinessLogic.ParameterId.PrivateKeyProtectedFilter, (bool)value); }
        }

        [Parameter]
        public SwitchParameter PrivateKeyExportable
        {
            get { return GetParamValue<SwitchParameter>(BusinessLogic.ParameterId.PrivateKeyExportableFilter, false); }
            set { Parameters.Set(BusinessLogic.ParameterId.PrivateKeyExportableFilter, (bool)value); }
        }
    }
}
