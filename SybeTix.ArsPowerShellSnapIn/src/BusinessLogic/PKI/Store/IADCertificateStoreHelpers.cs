/*
 * Returns the certificates attribute name for a cached directory object.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.PKI.Store
{
    public interface IADCertificateStoreHelpers
    {
        string GetCertificatesAttribute(IObjectCache targetObject);
    }
}
