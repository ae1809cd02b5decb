/*
 * Removes certificate revocation lists from a certificate store for one pipeline record. CRLs come
 * from the record input or, when there are none, from every CRL the store manager enumerates in
 * the configured store. Each is confirmed through the host before removal, and only the CRLs the
 * store manager reports as removed are written to the pipeline.
 */
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters;
using SybeTix.ArsPowerShellSnapIn.Powershell;
using System.Linq;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.PKI
{
    internal class RemoveCRLCommand : StatelessCommand
    {
        private readonly ICertificateStoreManager storeManager;
        private readonly ICertificateConfigurationService configService;
        private readonly IHostServices host;

        public RemoveCRLCommand(ICertificateConfigurationService configService, IHostServices host, ICertificateStoreManager storeManager)
        {
            this.configService = configService;
            this.storeManager = storeManager;
            this.host = host;
        }

        public override IParameterCollection ProcessRecord(IParameterCollection parameters, IParameterCollection record, IParameterCollection state)
        {
            IParameterCollection recordParameters = parameters.Merge(record);
            StoreConfig config = configService.GetStoreConfig(recordParameters);
           
            var crls = configService.GetInputCRL(recordParameters);

            // With no CRL input, the whole store becomes the candidate set, and each CRL is still
            // subject to confirmation.
            if (!crls.Any())
            {
                crls = storeManager.EnumerateCRL(config);
            }
            var warningTemplate = StringTable.WarningRemoveCRL;
            var filtered =
                crls.Where(crl => host.ShouldProcess(string.Format(warningTemplate, config, crl.ToShortString())));
            filtered = filtered.ToList(); //To avoid multiple iteration                        
            // Output comes from this return value, so CRLs that were confirmed but not reported as
            // removed are not written.
            var removedCrls = storeManager.RemoveCRL(config, filtered);

            foreach (var crl in removedCrls)
            {
                host.WriteObject(new CertificateRevocationListUI(crl));
            }


            return state;
        }


    }
}
