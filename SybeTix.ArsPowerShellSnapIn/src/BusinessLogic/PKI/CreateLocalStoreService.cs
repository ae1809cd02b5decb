using System;
using SybeTix.ArsPowerShellSnapIn.Powershell;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters;
using Microsoft.Practices.Unity;
using System.Security.Cryptography.X509Certificates;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.PKI
{
    /// <summary>
    /// Creates new local Certificate Store, use result of 
    /// <see cref="GetLocalStoreService"/> to specify the store name, wildcards are not allowed here
    /// </summary>
    internal class CreateLocalStoreService : StatelessCommand
    {
        private readonly IHostServices host;
        private readonly ICertificateConfigurationService configService;
        private readonly ICertificateInteropService interop;

        #region Constructors
        /// <summary>
        /// Intialiazes new instance of <see cref="CreateLocalStoreService"/> class
        /// </summary>
        /// <param name="host">Powershell host</param>
        /// <param name="interop">
        /// Certificate interop service, used to enumerate certificate stores 
        /// not implemented by .NET Framework
        /// </param>
        /// <param name="configService">
        /// Certificate configuration service
        /// </param>
        public CreateLocalStoreService(IHostServices host, ICertificateInteropService interop, ICertificateConfigurationService configService)
        {
            this.host = host;
            this.interop = interop;
            this.configService = configService;
        }

        #endregion

        #region Non-Public Methods
        public override IParameterCollection ProcessRecord(IParameterCollection parameters, IParameterCollection record, IParameterCollection state)
        {
            var combined = parameters.Merge(record);
            StoreCreateConfig config = configService.GetStoreCreateConfig(combined);

            // When ShouldProcess declines, as it does under -WhatIf or a declined -Confirm,
            // nothing is created or written.
            if (!host.ShouldProcess(String.Format(StringTable.WarningCreateLocalCertificateStore, config.Name, config.Location)))
                return state;
            interop.CreateLocalStore(config.Name, config.Location);
            // Emits the new store as a store object so it can be piped into other certificate
            // commands.
            host.WriteObject(new X509CertificateStoreUI(config.Name, config.Location));
            return state;
        }
        #endregion
    }
}
