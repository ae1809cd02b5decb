/*
 * Turns a certificate filter configuration into a single predicate over certificates. Each
 * criterion is first turned into its own small predicate by the helper service. The returned
 * lambda chains those predicates with short-circuit &&, so a certificate is rejected at the first
 * criterion it fails. Validity, revocation, the private-key flags and chain validity go through
 * lazy filters that receive a delegate. For those, the certificate property is read only when that
 * criterion is configured and every earlier test has passed. The expiry, validity and
 * time-validity checks are all evaluated against the configuration's Now value.
 */
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.PKI
{
    internal class CertificateFilteringService: ICertificateFilteringService
    {
        /// <summary>
        /// Builds the per-criterion predicates; all matching rules for wildcards, empty values,
        /// unset Booleans and flag sets live in that service.
        /// </summary>
        private readonly ICertificateHelperService helper;

        public CertificateFilteringService( ICertificateHelperService helper )
        {
            this.helper = helper;
        }

        /// <summary>
        /// All criterion predicates are built once per call, so wildcard patterns are constructed
        /// once and reused for every certificate the returned function is applied to.
        /// </summary>
        Func<ICertificate, Boolean> ICertificateFilteringService.GetCertificateFilter( IFilterConfig filterConfig )
        {
            var friendlyNameFilter  = helper.GetFilter( filterConfig.FriendlyName );
            var issuedToFilter      = helper.GetFilter( filterConfig.IssuedTo );
            var issuedByFilter      = helper.GetFilter( filterConfig.IssuedBy );
            var issuerDNFilter      = helper.GetFilter( filterConfig.IssuerDN );
            var subjectDNFilter     = helper.GetFilter( filterConfig.SubjectDN );
            var serialNumberFilter  = helper.GetFilter( filterConfig.SerialNumber );
            var thumbprintFilter    = helper.GetFilter( filterConfig.Thumbprint );
            var publicKeyFilter     = helper.GetFilter( filterConfig.PublicKey );
            var keyAlgorithmFilter  = helper.GetFilter( filterConfig.KeyAlgorithm );

            var keyAlgorithmParametersFilter = helper.GetFilter( filterConfig.KeyAlgorithmParameters );

            var signatureAlgorithmFilter = helper.GetFilter( filterConfig.SignatureAlgorithm );
            var skiFilter                = helper.GetFilter( filterConfig.SKI );
            var allKeyUsagesFilter       = helper.GetAllFilter( filterConfig.AllKeyUsages );
            var anyKeyUsagesFilter       = helper.GetAnyFilter( filterConfig.AnyKeyUsages );

            var allEnhancedKeyUsagesFilter = helper.GetAllFilter( filterConfig.AllEnhancedKeyUsages );
            var anyEnhancedKeyUsagesFilter = helper.GetAnyFilter( filterConfig.AnyEnhancedKeyUsages );

            var templateFilter = helper.GetFilter( filterConfig.Template );
            var versionFilter  = helper.GetFilter( filterConfig.Version );

            var isExpiredFilter             = helper.GetFilter( filterConfig.IsExpired );
            // A lazy filter takes a Func<Boolean>; when the config value is null it returns true
            // without invoking it, so IsValid, Revoked, the private-key flags and CertChainValid
            // are not read for unset criteria.
            var isValidFilter               = helper.GetLazyFilter( filterConfig.IsValid );
            var isCertificateAuthorityFilter = helper.GetFilter( filterConfig.IsCertificateAuthority );
            var hasPrivateKeyFilter         = helper.GetFilter( filterConfig.HasPrivateKey );
            var revokedFilter               = helper.GetLazyFilter( filterConfig.Revoked );
            var privateKeyProtectedFilter  = helper.GetLazyFilter( filterConfig.PrivateKeyProtected );
            var privateKeyExportableFilter = helper.GetLazyFilter( filterConfig.PrivateKeyExportable );
            var certTimeValidFilter        = helper.GetFilter( filterConfig.IsTimeValid );
            var certChainValidFilter       = helper.GetLazyFilter( filterConfig.IsChainValid );

            // Lets an OID criterion match either the dotted value or the friendly name, e.g. a
            // pattern "RSA" accepts a key algorithm whose Value is 1.2.840.113549.1.1.1 through
            // its friendly name; a null OID is tested as null, which only an empty criterion list
            // or an empty entry in it accepts.
            Func<Oid, Func<String, Boolean>, Boolean> oidFilter =
                (oid, filter) => oid == null ? filter(null) : filter( oid.Value ) || filter( oid.FriendlyName );

            // The lazy checks sit toward the end, so their delegates run only for certificates
            // that passed the criteria before them. Enhanced key usages are offered as their OID
            // values plus every non-null friendly name, so a pattern may name either form; both
            // the all and the any filter receive that combined sequence.
            return cert => friendlyNameFilter( cert.FriendlyName )
                        && issuedToFilter( cert.IssuedTo )
                        && issuedByFilter( cert.IssuedBy )
                        && issuerDNFilter( cert.IssuerDN )
                        && subjectDNFilter( cert.SubjectDN )
                        && serialNumberFilter( cert.SerialNumber )
                        && thumbprintFilter( cert.Thumbprint )
                        && publicKeyFilter( cert.PublicKeyString )
                        && oidFilter( cert.KeyAlgorithm, keyAlgorithmFilter )
                        && keyAlgorithmParametersFilter(cert.KeyAlgorithmParameters)
                        && oidFilter( cert.SignatureAlgorithm, signatureAlgorithmFilter )
                        && skiFilter( cert.SKI )
                        && allKeyUsagesFilter( cert.KeyUsages )
                        && anyKeyUsagesFilter( cert.KeyUsages )
                        && allEnhancedKeyUsagesFilter(cert.EnhancedKeyUsages.Select(x => x.Value).
                                                      Concat(cert.EnhancedKeyUsages.Select(x => x.FriendlyName).Where(x => x != null)))
                        && anyEnhancedKeyUsagesFilter(cert.EnhancedKeyUsages.Select(x => x.Value).
                                                      Concat(cert.EnhancedKeyUsages.Select(x => x.FriendlyName).Where(x => x != null)))
                        && oidFilter( cert.Template, templateFilter )
                        && versionFilter( cert.Version )
                        && isExpiredFilter( cert.IsExpired( filterConfig.Now ) )
                        && isValidFilter( () => cert.IsValid( filterConfig.Now ) )
                        && isCertificateAuthorityFilter( cert.CertificateAuthority )
                        && hasPrivateKeyFilter( cert.HasPrivateKey )
                        && revokedFilter( () => cert.Revoked )
                        && privateKeyExportableFilter(() => cert.PrivateKeyExportable)
                        && privateKeyProtectedFilter(() => cert.PrivateKeyProtected)
                        && certTimeValidFilter(cert.IsTimeValid(filterConfig.Now))
                        && certChainValidFilter(() => cert.CertChainValid);
        }
    }
}
