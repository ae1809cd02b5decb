using System.Collections.Generic;
using System.Security;

using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters;
using SybeTix.ArsPowerShellSnapIn.Interop;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.PKI
{
    /// <summary>
    /// Builds the configuration objects a certificate command needs from its bound parameters, so
    /// commands never read raw arguments for stores, filters, import/export, publishing or removal
    /// themselves.
    /// </summary>
    public interface ICertificateConfigurationService
    {
        /// <summary>
        /// Returns a store configuration for find operation.
        /// </summary>
        StoreSearchConfig GetStoreSearchConfig(
            IParameterCollection parameters);

        /// <summary>
        /// Returns a store configuration for create operation.
        /// </summary>
        StoreCreateConfig GetStoreCreateConfig(
            IParameterCollection parameters);

        /// <summary>
        /// Returns a store configuration.
        /// </summary>
        StoreConfig GetStoreConfig(
            IParameterCollection parameters);

        /// <summary>
        /// Returns input certificates from command arguments.
        /// </summary>
        IEnumerable<ICertificate> GetInputCertificates(
            IParameterCollection parameters);

        /// <summary>
        /// Returns input CRLs from command arguments.
        /// </summary>
        IEnumerable<ICRLInfo> GetInputCRL(
            IParameterCollection parameters);

        /// <summary>
        /// Returns a certificate filtering configuration.
        /// </summary>
        IFilterConfig GetFilterConfig(
            IParameterCollection parameters);

        /// <summary>
        /// Returns an import/export configuration.
        /// </summary>
        IExportImportConfig GetExportImportConfig(
            IParameterCollection parameters);

        /// <summary>
        /// Returns raw certificate data from command argument.
        /// </summary>
        byte[] GetRawCertificateData(
            IParameterCollection parameters);

        /// <summary>
        /// Returns a publishing configuration from command arguments.
        /// </summary>
        IPublishConfig GetPublishConfig(
            IParameterCollection parameters);

        /// <summary>
        /// Returns certificate deletion configuration from command arguments.
        /// </summary>
        RemoveCertConfig GetRemoveCertConfig(
            IParameterCollection parameters);
    }
}
