/*
 * Converts raw proxy address strings into address objects, and converts lists of them to and from
 * the directory attribute value. The letter case of an address's prefix decides whether it is
 * primary.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Management.Automation;
using SybeTix.ArsPowerShellSnapIn.Utility;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory
{
    class ProxyAddressParser : IProxyAddressParser
    {
        public IProxyAddress Parse(string rawAddress)
        {
            if (string.IsNullOrEmpty(rawAddress))
            {
                throw new ArgumentException();
            }

            // Without a colon, the whole string is the address under the lowercase default prefix,
            // so it parses as secondary.
            var prefix = "smtp";
            var address = rawAddress;
            var separatorPos = rawAddress.IndexOf(':');
            if (separatorPos != -1)
            {
                prefix = rawAddress.Substring(0, separatorPos);
                address = rawAddress.Substring(separatorPos + 1);
            }

            // An address is primary when its prefix has no lowercase letter: "SMTP:a@x" and
            // "X400:..." are primary, "smtp:a@x" is not, and the empty prefix of ":abc" also
            // counts as primary.
            var primary = !prefix.Any(char.IsLower);
            return ProxyAddress.Create(prefix, address, primary);
        }

        IEnumerable<IProxyAddress> IProxyAddressParser.FromAttributeValue(object value)
        {
            // A null attribute gives an empty list; otherwise each element is cast to string and
            // parsed, so an empty element throws ArgumentException.
            return value == null ? new IProxyAddress[] {} : ((object[])QConvert.ToArray(value)).Cast<string>().Select(x => this.Parse(x)).ToArray();
        }

        object IProxyAddressParser.ToAttributeValue(IEnumerable<IProxyAddress> proxyAddresses)
        {
            // An empty list becomes null rather than an empty array, and Save passes that on to
            // proxyAddresses.
            return (proxyAddresses.Any()) ? proxyAddresses.Select(x => x.RawValue).Cast<object>().ToArray() : null;
        }
    }
}
