using SybeTix.ArsPowerShellSnapIn.Powershell;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters;
using SybeTix.ArsPowerShellSnapIn.Interop;
using Microsoft.Practices.Unity;
using System.Linq;
using SybeTix.ArsPowerShellSnapIn.UI;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.PKI
{
    /// <summary>
    /// Gets available certificate stores and returns them as objects
    /// </summary>
    internal class GetLocalStoreService : StatelessCommand
    {
        private readonly ICertificateHelperService helper;
        private readonly ICertificateConfigurationService configService;
        private readonly ICertificateInteropService interop;
        private readonly IHostServices host;

        #region Constructors

        /// <summary>
        /// Intialiazes new instance of <see cref="GetLocalStoreService"/> class
        /// </summary>
        /// <param name="helper">
        /// Certificate helper
        /// </param>
        /// <param name="configService">
        /// Certificate configuration service
        /// </param>
        /// <param name="interop">
        /// Certificate interop service, used to enumerate certificate stores 
        /// not implemented by .NET Framework
        /// </param>
        /// <param name="host">
        /// Powershell host
        /// </param>
        public GetLocalStoreService(ICertificateHelperService helper, ICertificateConfigurationService configService, ICertificateInteropService interop, IHostServices host)
        {
            this.helper = helper;
            this.host = host;
            this.interop = interop;
            this.configService = configService;
        }

        #endregion

        #region Non-Public Methods
        /// <summary>
        /// Lists the store names at one location and writes those that pass the name filter built
        /// from the StoreName parameter or the Store parameter.
        /// </summary>
        public override IParameterCollection ProcessRecord(IParameterCollection parameters, IParameterCollection record, IParameterCollection state)
        {
            var combined = parameters.Merge(record);
            StoreSearchConfig config = configService.GetStoreSearchConfig(combined);
            //note that .NET framework doesn't provide a way to enumerate certificate stores
            //.NET can only search through certain location for any given store

            var filter = helper.GetFilter(config.Name);

            // Store names come from the interop layer because the framework's X509Store cannot
            // list stores, and every result carries the location that was searched.
            var uiCertificates = interop.EnumerateLocalStores(config.Location).
                Where(storeName => filter(storeName)).
                Select(storeName => new X509CertificateStoreUI(storeName, config.Location));

            foreach (var ui in uiCertificates)
            {
                host.WriteObject(ui);
            }
            return state;
        }
        #endregion
    }
}
