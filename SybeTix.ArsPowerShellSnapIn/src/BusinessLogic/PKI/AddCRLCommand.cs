/*
 * Adds CRLs to a certificate store for one pipeline record. The store and the input CRLs both come
 * from the merged parameters, and each CRL goes through the host's ShouldProcess confirmation. The
 * confirmed CRLs are added in one call, and the manager's returned CRLs are written out as display
 * objects.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.PKI
{
    using System.Collections.Generic;
    using System.Linq;
    using Interop;
    using Parameters;
    using Powershell;

    internal class AddCRLCommand : StatelessCommand
    {
        private readonly IHostServices host;
        private readonly ICertificateStoreManager storeManager;
        private readonly ICertificateConfigurationService configService;

        public AddCRLCommand(ICertificateConfigurationService configService, IHostServices host,
            ICertificateStoreManager storeManager)
        {
            this.configService = configService;
            this.storeManager = storeManager;
            this.host = host;
        }

        public override IParameterCollection ProcessRecord(IParameterCollection parameters,
            IParameterCollection record, IParameterCollection state)
        {
            IParameterCollection ctx = parameters.Merge(record);

            StoreConfig storeConfig = configService.GetStoreConfig(ctx);

            var importCandidates = configService.GetInputCRL(ctx)
                  .Where((ICRLInfo crl) => host.ShouldProcess(
                                                string.Format(StringTable.WarningAddCRL,
                                                storeConfig, crl.ToShortString())));

            // The Where is deferred, so materialising it here runs every confirmation prompt once,
            // before the store is touched, rather than inside AddCRL or again on a second
            // enumeration.
            var importList = importCandidates.ToList();

            IEnumerable<ICRLInfo> results = storeManager.AddCRL(storeConfig, importList);

            // The output reflects what the store manager returns, not the confirmed input list.
            foreach (var crl in results)
            {
                host.WriteObject(new CertificateRevocationListUI(crl));
            }

            return state;
        }
    }
}
