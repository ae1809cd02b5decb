/*
 * Decides client-side whether a directory object has a proxy address matching any of a set of
 * wildcard patterns. Only primary or only secondary addresses are considered, as chosen at
 * construction; the patterns are compiled once, while each check re-parses the cached
 * proxyAddresses attribute.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Management.Automation;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Filtering;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory
{
    class ProxyAddressFilter : IClientSideFilter
    {
        private readonly IProxyAddressParser parser = new ProxyAddressParser();
        private readonly WildcardPattern[] patterns;
        private readonly bool primary;

        public ProxyAddressFilter(IEnumerable<string> proxyAddresses, bool primary)
        {
            // Null or empty strings are skipped, and matching ignores case.
            this.patterns =
                 proxyAddresses.Where(addr => !string.IsNullOrEmpty(addr))
                               .Select(addr => new WildcardPattern(addr, WildcardOptions.Compiled | WildcardOptions.IgnoreCase))
                               .ToArray();
            
            this.primary = primary;
        }

        public bool Matches(IObjectCache cache)
        {
            // With no usable pattern there is no restriction, so every object passes.
            if (!this.patterns.Any())
            {
                return true;
            }

            var allAddresses = this.parser.FromAttributeValue(cache.GetAttributeValue("proxyAddresses"));
            // Only one kind of address is tested, so with primary false only secondary addresses
            // can match.
            var matchingAddresses = allAddresses.Where(addr => addr.Primary == this.primary);
            return matchingAddresses.Any(addr => this.patterns.Any(pattern => pattern.IsMatch(addr.RawValue)));
        }
    }
}
