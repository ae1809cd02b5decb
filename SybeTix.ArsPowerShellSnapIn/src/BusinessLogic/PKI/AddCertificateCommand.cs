/*
 * Adds certificates to a store for one pipeline record. The merged parameters give the store, a
 * filter configuration and the input certificates. The certificates pass the filter and then the
 * host's ShouldProcess confirmation before the confirmed set is added in a single call. Afterwards
 * each added certificate is written to the pipeline, followed by any warning the store manager
 * reports for it.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.PKI
{
    using System.Linq;
    using Parameters;
    using Powershell;

    internal class AddCertificateCommand : StatelessCommand
    {
        private readonly IHostServices host;
        private readonly ICertificateStoreManager storeManager;
        private readonly ICertificateConfigurationService configService;
        private readonly ICertificateFilteringService filteringService;

        public AddCertificateCommand(ICertificateConfigurationService configService, IHostServices host,
            ICertificateStoreManager storeManager, ICertificateFilteringService filteringService)
        {
            this.configService = configService;
            this.storeManager = storeManager;
            this.host = host;
            this.filteringService = filteringService;
        }

        public override IParameterCollection ProcessRecord(IParameterCollection parameters,
            IParameterCollection record, IParameterCollection state)
        {
            IParameterCollection ctx = parameters.Merge(record);

            StoreConfig storeConfig = configService.GetStoreConfig(ctx);
            IFilterConfig filterConfig = configService.GetFilterConfig(ctx);

            // filtering
            var filter = filteringService.GetCertificateFilter(filterConfig);
            var exportCandidates = configService
                .GetInputCertificates(ctx)
                .Where(cert => filter(cert))
                .Where((ICertificate cert) => host.ShouldProcess(string.Format(
                            StringTable.WarningAddCertificate, storeConfig, cert.ToShortString())));

            // Forces all prompts to run before AddCertificates touches the store, and only once
            // per certificate.
            var exportList = exportCandidates.ToList();
            storeManager.AddCertificates(storeConfig, exportList);

            foreach (var certificate in exportList)
            {
                host.WriteObject(new X509CertificateUI(certificate));
                // Warnings are requested only after the whole batch has been added, one per
                // certificate; a null or empty string means no warning.
                string warning = storeManager.GetAddCertificateWarning(storeConfig, certificate);
                if (!string.IsNullOrEmpty(warning))
                {
                    host.WriteWarning(warning);
                }
            }

            return state;
        }
    }
}
