/*
 * Supplies the step that adds a proxy address, overriding the base service's modification hook: it
 * asks the config service which address the command parameters call for and passes it to the
 * current changes.
 */
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory
{
    class AddProxyAddressService : ProxyAddressBaseService
    {
        public AddProxyAddressService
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
            // The address is resolved through Config rather than read straight from the
            // parameters, so the rules for building it stay with the config service.
            IProxyAddress toAdd = Config.GetAddressToAdd(parameters);
            return current.AddProxyAddress(toAdd);
        }
    }
}
