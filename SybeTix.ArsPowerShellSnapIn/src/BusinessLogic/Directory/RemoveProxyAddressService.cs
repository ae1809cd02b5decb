/*
 * Provides the removal step for the shared proxy address base service. The config service reads a
 * removal pattern from the command parameters, and that pattern is handed to RemoveProxyAddresses
 * on the current changes.
 */
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory
{
    internal class RemoveProxyAddressService : ProxyAddressBaseService
    {
        public RemoveProxyAddressService(IProxyAddressesTracker tracker, IHostServices host,
            IProxyAddressConfigService config)
            : base(tracker, host, config)
        { }

        protected override IProxyAddressChanges ModifyProxyAddresses(IProxyAddressChanges current, IParameterCollection parameters)
        {
            string pattern = Config.GetRemovePattern(parameters);
            // The result is whatever RemoveProxyAddresses returns, and this override saves nothing
            // itself.
            return current.RemoveProxyAddresses(pattern);
        }
    }
}
