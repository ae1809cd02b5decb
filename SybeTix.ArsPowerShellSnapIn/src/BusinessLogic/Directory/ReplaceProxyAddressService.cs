/*
 * Provides the replace step for the shared proxy address base service. The config service turns
 * the command parameters into a source pattern, a target pattern and a make-primary flag, and all
 * three go to ReplaceProxyAddresses on the current changes.
 */
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory
{
    internal class ReplaceProxyAddressService : ProxyAddressBaseService
    {
        public ReplaceProxyAddressService(IProxyAddressesTracker tracker, IHostServices host,
            IProxyAddressConfigService config)
            : base(tracker, host, config)
        { }

        protected override IProxyAddressChanges ModifyProxyAddresses(IProxyAddressChanges current, IParameterCollection parameters)
        {
            ReplacePatterns replacePatterns = Config.GetReplacePatterns(parameters);
            // MakePrimary is passed through unchanged, so ReplaceProxyAddresses alone decides how
            // the primary address is affected.
            return current.ReplaceProxyAddresses(
                replacePatterns.SourcePattern, replacePatterns.TargetPattern, replacePatterns.MakePrimary);
        }
    }
}
