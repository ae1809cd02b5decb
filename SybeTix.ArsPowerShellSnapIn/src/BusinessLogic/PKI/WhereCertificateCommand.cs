/*
 * Acts as a pipeline test: it enumerates the configured store, applies the configured certificate
 * filter and, if at least one certificate matches, passes the configuration's input object through
 * once. Input certificates in the record are not consulted.
 */
using System;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters;
using SybeTix.ArsPowerShellSnapIn.Powershell;
using System.Linq;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.PKI
{
    internal class WhereCertificateCommand : StatelessCommand
    {

        private readonly ICertificateConfigurationService configService;
        private readonly ICertificateStoreManager storeManager;
        private readonly ICertificateFilteringService filteringService;
        private readonly IHostServices host;

        public WhereCertificateCommand(ICertificateConfigurationService configService, ICertificateStoreManager storeManager, ICertificateFilteringService filteringService, IHostServices host)
        {
            this.configService = configService;
            this.storeManager = storeManager;
            this.filteringService = filteringService;
            this.host = host;
        }

        public override IParameterCollection ProcessRecord(IParameterCollection parameters, IParameterCollection record, IParameterCollection state)
        {
            IParameterCollection recordParameters = parameters.Merge(record);
            StoreConfig config = configService.GetStoreConfig(recordParameters);
            var certificates = storeManager.EnumerateCertificates(config);          
            IFilterConfig filterConfig = configService.GetFilterConfig(recordParameters);
            Func<ICertificate, bool> filter = filteringService.GetCertificateFilter(filterConfig);
            var filtered = certificates.Where(cert => filter(cert));
            // Any stops at the first match, so the lazy filter runs only until one certificate
            // passes, and a store with no match writes nothing. For example, a store holding three
            // certificates where the second matches writes the input object once and never tests
            // the third.
            if (filtered.Any())
            {                
                host.WriteObject(config.InputObject);
            }         

            return state;
        }

    }
}
