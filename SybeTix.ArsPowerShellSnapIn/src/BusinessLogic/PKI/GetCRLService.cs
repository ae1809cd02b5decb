/*
 * Lists the CRLs in the store selected by the merged parameters and writes each one to the
 * pipeline as a CRL display object.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.PKI
{
    using System.Linq;
    using Parameters;
    using Powershell;

    internal class GetCRLService : StatelessCommand
    {
        private readonly ICertificateConfigurationService configService;
        private readonly ICertificateStoreManager storeManager;
        private readonly IHostServices host;

        public GetCRLService(ICertificateConfigurationService configService,
            ICertificateStoreManager storeManager, IHostServices host)
        {
            this.configService = configService;
            this.host = host;
            this.storeManager = storeManager;
        }

      
        public override IParameterCollection ProcessRecord(IParameterCollection parameters,
            IParameterCollection record, IParameterCollection state)
        {
            IParameterCollection ctx = parameters.Merge(record);

            // params
            StoreConfig storeConfig = configService.GetStoreConfig(ctx);

            // ToList finishes enumerating the store and wrapping every CRL before the first object
            // is written.
            var crlList = storeManager.EnumerateCRL(storeConfig)
                .Select(crl => new CertificateRevocationListUI(crl))
                .ToList();

            foreach (var crl in crlList)
            {
                host.WriteObject(crl);
            }

            // No state is kept, so each record repeats the full enumeration for whatever store its
            // merged parameters select.
            return state;
        }
    }
}
