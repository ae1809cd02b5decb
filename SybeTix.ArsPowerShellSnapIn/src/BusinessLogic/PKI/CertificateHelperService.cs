/*
 * Builds the individual predicates the certificate filter combines. A null Boolean, an empty list
 * or the noUsage flag value means no constraint and accepts everything. String criteria are
 * case-insensitive wildcard patterns, and an empty or null entry additionally matches a missing
 * value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Management.Automation;
using System.Security.Cryptography.X509Certificates;


namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.PKI
{
    internal class CertificateHelperService : ICertificateHelperService
    {
        public Func<String, Boolean> GetFilter( IEnumerable<String> names )
        {
            // wildcard patterns
            var patterns = names.Where( name => name != null ).Select( name => new WildcardPattern( name, WildcardOptions.IgnoreCase | WildcardOptions.CultureInvariant ) ).ToList();

            // Example: names {"", "web*"} accept null, "" and "WebServer"; an empty names list
            // accepts any value.
            return x => (names.Any( n => String.IsNullOrEmpty( n ) ) && String.IsNullOrEmpty( x )) ||
                     !names.Any() || patterns.Any( p => !String.IsNullOrEmpty( x ) && p.IsMatch( x ) );
        }
        
        Func<Boolean, Boolean> ICertificateHelperService.GetFilter( Boolean? pattern )
        {
            return pattern == null ?
                (Func<Boolean, Boolean>)(x => true) :
                (Boolean x) => pattern.GetValueOrDefault() == x && pattern != null;
        }

        /// <summary>
        /// Like the Boolean filter, but the value delegate is invoked only when a pattern is set.
        /// </summary>
        public Func<Func<Boolean>, Boolean> GetLazyFilter( Boolean? pattern )
        {
            return pattern == null ?
                (Func<Func<Boolean>, Boolean>)(x => true) :
                (Func<Boolean> x) => pattern.GetValueOrDefault() == x() && pattern != null;
        }

        Func<Int32, Boolean> ICertificateHelperService.GetFilter( IEnumerable<Int32> patterns )
        {
            return x => !patterns.Any() || patterns.Contains( x );
        }

        Func<IEnumerable<String>, Boolean> ICertificateHelperService.GetAnyFilter( IEnumerable<String> patterns )
        {
            var filter = GetFilter( patterns );
            // An empty first pattern with an empty input also passes, so a certificate with no
            // usages can be selected explicitly; otherwise one matching string suffices.
            return strings => !patterns.Any() || (String.IsNullOrEmpty( patterns.First() ) && !strings.Any()) || strings.Any( filter );
        }

        Func<X509KeyUsageFlags, Boolean> ICertificateHelperService.GetAnyFilter( X509KeyUsageFlags patterns )
        {
            const X509KeyUsageFlags noUsage = (X509KeyUsageFlags) 9999999;
            // Any shared bit passes: patterns DigitalSignature|KeyEncipherment accept flags
            // KeyEncipherment; zero patterns match only zero flags.
            return flags => patterns == noUsage || (flags == 0 && patterns == 0) || (flags & patterns) != 0;
        }

        Func<IEnumerable<String>, Boolean> ICertificateHelperService.GetAllFilter( IEnumerable<String> names )
        {
            var patterns = names.Select( name => new WildcardPattern( name, WildcardOptions.IgnoreCase | WildcardOptions.CultureInvariant ) );
            // Every pattern must match at least one of the input strings.
            return strings => !names.Any() || (String.IsNullOrEmpty( names.First() ) && !strings.Any()) || patterns.All( p => strings.Any( p.IsMatch ) );
        }

        Func<X509KeyUsageFlags, Boolean> ICertificateHelperService.GetAllFilter( X509KeyUsageFlags patterns )
        {
            const X509KeyUsageFlags noUsage = (X509KeyUsageFlags)9999999;
            // Every requested bit must be present: DigitalSignature|KeyEncipherment rejects flags
            // holding only KeyEncipherment.
            return flags => patterns == noUsage || (flags == 0 && patterns == 0) || (patterns != 0 && (flags & patterns) == patterns);
        }
    }
}
