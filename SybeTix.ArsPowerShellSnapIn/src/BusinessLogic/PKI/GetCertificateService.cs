using SybeTix.ArsPowerShellSnapIn.Powershell;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters;
using Microsoft.Practices.Unity;
using SybeTix.ArsPowerShellSnapIn.UI;
using System.Linq;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.PKI
{
    /// <summary>
    /// Discovers certificates in the directory or an store
    /// </summary>
    internal class GetCertificateService : StatelessCommand
    {
        #region Constructors

        /// <summary>
        /// Intialiazes new instance of <see cref="GetCertificateService"/> class
        /// </summary>
        /// <param name="configService">
        /// Certificate configuration service
        /// </param>
        /// <param name="storeManager">
        /// Certificate store manager that abstracts certificate repository
        /// </param>
        /// <param name="filteringService">
        /// Certificate filtering service
        /// </param>
        /// <param name="host">
        /// Powershell host
        /// </param>
        public GetCertificateService(
            ICertificateConfigurationService configService,
            ICertificateStoreManager storeManager,
            ICertificateFilteringService filteringService,
            IHostServices host)
        {
            this.configService = configService;
            this.storeManager = storeManager;
            this.filteringService = filteringService;
            this.host = host;
        }

        #endregion

        #region Non-Public Methods

        /// <summary>
        /// Builds a source from the merged parameters, applies the filter to each certificate, and
        /// writes the matches to the pipeline.
        /// </summary>
        public override IParameterCollection ProcessRecord(IParameterCollection parameters, IParameterCollection record, IParameterCollection state)
        {
            //powershell 'merge' of parameters
            var combined = parameters.Merge(record);

            StoreConfig config = configService.GetStoreConfig(combined);

            //null means that there is no environment to look for certificates
            if (config == null) 
                return state;

            //Huston, we have certificate store to look for certificates!
            var certificates = storeManager.EnumerateCertificates(config);
            var filterConfig = configService.GetFilterConfig(combined);
            var filter = filteringService.GetCertificateFilter(filterConfig);
            var uiCertificates = certificates
                .Where(cert => filter(cert))
                .Select(cert => new X509CertificateUI(cert));

            //this materializes enumeration before enumerating it again
            uiCertificates = uiCertificates.ToList();

            foreach (var ui in uiCertificates)
            {
                host.WriteObject(ui);
            }
            return state;
        }

        #endregion

        private readonly ICertificateConfigurationService configService;
        private readonly ICertificateStoreManager storeManager;
        private readonly ICertificateFilteringService filteringService;
        private readonly IHostServices host;
    }
}
