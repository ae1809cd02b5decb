/*
 * Tracks proxy addresses as an initial and a current set. The add, remove, replace and clear
 * methods each return IProxyAddressChanges for chaining, and Save is a separate call.
 */
using System.Collections.Generic;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory
{
    public interface IProxyAddressChanges
    {
        IEnumerable<IProxyAddress> InitialAddresses { get; }
        IEnumerable<IProxyAddress> CurrentAddresses { get; }

        IProxyAddressChanges AddProxyAddress(IProxyAddress proxyAddress);
        IProxyAddressChanges RemoveProxyAddresses(string pattern);

        IProxyAddressChanges ReplaceProxyAddresses(
            string fromPattern, string toPattern, bool makePrimary);

        IProxyAddressChanges Clear();

        void Save();

        object InputObject { get; }
    }
}
