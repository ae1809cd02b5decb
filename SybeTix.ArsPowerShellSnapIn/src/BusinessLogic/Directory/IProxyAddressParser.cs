/*
 * Parses one raw string into an IProxyAddress, and converts whole sets to and from an untyped
 * attribute value.
 */
using System.Collections.Generic;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory
{
    public interface IProxyAddressParser
    {
        IProxyAddress Parse(string rawAddress);

        IEnumerable<IProxyAddress> FromAttributeValue(object value);
        object ToAttributeValue(IEnumerable<IProxyAddress> proxyAddresses);
    }
}
