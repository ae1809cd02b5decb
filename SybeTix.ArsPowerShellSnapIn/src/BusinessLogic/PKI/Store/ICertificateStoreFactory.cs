/*
 * Creates the ICertificateStore for a given StoreConfig.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.PKI.Store
{
    public interface ICertificateStoreFactory
    {
        ICertificateStore Create(StoreConfig storeConfig);
    }
}
