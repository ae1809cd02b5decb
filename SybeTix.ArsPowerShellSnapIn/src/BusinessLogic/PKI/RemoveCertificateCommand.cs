/*
 * Removes certificates from a store for one pipeline record, optionally putting them back in
 * another form. Candidates are the input certificates or, if there are none, all certificates in
 * the configured store. They pass the configured filter first and then a host confirmation whose
 * wording depends on RemovePrivateKeys. Confirmed certificates are removed, re-added as rebuilt
 * copies when RemovePrivateKeys is set, and written to the pipeline.
 */
using System;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters;
using System.Collections.Generic;
using SybeTix.ArsPowerShellSnapIn.Powershell;
using System.Linq;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.PKI
{
    internal class RemoveCertificateCommand : StatelessCommand
    {
        private readonly ICertificateInteropService interop;
        private readonly ICertificateStoreManager storeManager;
        private readonly ICertificateConfigurationService configService;
        private readonly ICertificateFilteringService filteringService;
        private readonly IHostServices host;

        public RemoveCertificateCommand(ICertificateConfigurationService configService, IHostServices host, ICertificateStoreManager storeManager, ICertificateFilteringService filteringService, ICertificateInteropService interop)
        {
            this.configService = configService;
            this.interop = interop;
            this.storeManager = storeManager;
            this.host = host;
            this.filteringService = filteringService;
        }

        public override IParameterCollection ProcessRecord(IParameterCollection parameters, IParameterCollection record, IParameterCollection state)
        {
            IParameterCollection recordParameters = parameters.Merge(record);
            StoreConfig config = configService.GetStoreConfig(recordParameters);
            IFilterConfig filterConfig = configService.GetFilterConfig(recordParameters);

            IEnumerable<ICertificate> certificates = configService.GetInputCertificates(recordParameters);
            RemoveCertConfig removeConfig = configService.GetRemoveCertConfig(recordParameters);
            if (!certificates.Any())
            {
                //No input found, pull from store
                certificates = storeManager.EnumerateCertificates(config);   
            }

            var warningTemplate = removeConfig.RemovePrivateKeys ? StringTable.WarningRemovePrivateKey : StringTable.WarningRemoveCertificate;
            // Filtering runs before confirmation, so the user is only asked about certificates
            // that match the filter.
            Func<ICertificate, bool> filter = filteringService.GetCertificateFilter(filterConfig);
            var filtered =
                certificates.Where(cert => filter(cert))
                            .Where(
                                cert => host.ShouldProcess(string.Format(warningTemplate, config, cert.ToShortString())));

            //To prevent iterator ops
            filtered = filtered.ToList();
            // The list was materialized above, so removal, the re-add step and the output loop all
            // see the same confirmed certificates with no repeated prompts.
            storeManager.RemoveCertificates(config, filtered);

            if (removeConfig.RemovePrivateKeys)
            {
                // Each removed certificate is rebuilt by serializing its data through interop,
                // deserializing it again and wrapping the result in a new CertificateImpl. The
                // query is lazy and runs only as AddCertificates enumerates it, after the removal.
                var pkTransformed =
                    filtered.Select(c => new { cer = c, rawData = interop.SerializeCertificate(c.CertificateData) })
                            .Select(
                                a => new { a.cer, data = interop.DeserializeCertificate(a.rawData) })
                            .Select(a => (ICertificate)new CertificateImpl(a.data));
                storeManager.AddCertificates(config, pkTransformed);
            }


            // Output shows the original certificate objects, not the rebuilt copies.
            foreach (var cert in filtered)
            {
                host.WriteObject(new X509CertificateUI(cert)) ;
            }

            return state;
        }


    }
}
