/*
 * Deletes local certificate stores at the configured location whose names pass a name filter.
 * Store names are enumerated through interop, filtered, confirmed through the host and wrapped as
 * display objects holding name and location.
 */
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters;
using SybeTix.ArsPowerShellSnapIn.Powershell;
using System.Linq;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.PKI
{
    internal class RemoveLocalStoreCommand : StatelessCommand
    {
        private readonly ICertificateHelperService helper;
        private readonly ICertificateConfigurationService configService;
        private readonly ICertificateInteropService interop;
        private readonly IHostServices host;

        public RemoveLocalStoreCommand(ICertificateHelperService helper, ICertificateConfigurationService configService, ICertificateInteropService interop, IHostServices host)
        {
            this.helper = helper;
            this.host = host;
            this.interop = interop;
            this.configService = configService;
        }

        public override IParameterCollection ProcessRecord(IParameterCollection parameters, IParameterCollection record, IParameterCollection state)
        {
            IParameterCollection recordParameters = parameters.Merge(record);
            var config = configService.GetStoreSearchConfig(recordParameters);

            // The filter is derived from the configured name only; the location is applied by the
            // enumeration.
            var filter = helper.GetFilter(config.Name);
            var filtered =
                interop.EnumerateLocalStores(config.Location).Where(storeName => filter(storeName))
                       .Where(
                           storeName => host.ShouldProcess(string.Format(StringTable.WarningDeleteLocalCertificateStore, storeName, config.Location)))
                       .Select(storeName => new X509CertificateStoreUI(storeName, config.Location));
            //Cache & Remove items
            filtered = filtered.ToList();

            // The list is built first so that enumeration and all prompts finish before any store
            // is deleted. Stores are then removed and written one at a time, so a failing removal
            // leaves earlier stores deleted and already written and later ones untouched.
            foreach (var cache in filtered)
            {
                interop.RemoveLocalStore(cache.Name, cache.Location);
                host.WriteObject(cache);    
            }

            
            return state;
        }


    }
}
