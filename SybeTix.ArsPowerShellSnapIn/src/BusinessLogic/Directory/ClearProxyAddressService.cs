/*
 * Supplies the step that clears proxy addresses, overriding the base service's modification hook
 * so that the current changes are replaced by the result of Clear.
 */
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory
{
    class ClearProxyAddressService : ProxyAddressBaseService
    {
        public ClearProxyAddressService
        (
            IProxyAddressesTracker tracker,
            IHostServices host,
            IProxyAddressConfigService config
        )
            :
            base(tracker, host, config)
        {
        }

        protected override IProxyAddressChanges ModifyProxyAddresses(IProxyAddressChanges current, IParameterCollection parameters)
        {
            // The parameters are never read here, so every call clears the same way whatever the
            // command passes.
            return current.Clear();
        }
    }
}
