/*
 * Holds an IProxyAddressChanges given at construction and exposes it, through Changes, only inside
 * this assembly.
 */
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory;

namespace SybeTix.ArsPowerShellSnapIn.UI
{
    public class ProxyAddressChangesUI
    {
        readonly IProxyAddressChanges changes;

        public ProxyAddressChangesUI(IProxyAddressChanges changes)
        {
            this.changes = changes;
        }

        internal IProxyAddressChanges Changes
        {
            get { return changes; }
        }
    }
}
