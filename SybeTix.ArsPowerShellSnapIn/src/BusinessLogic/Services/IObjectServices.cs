/*
 * Declares finding the domain DN of an object given by its cache.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services
{
    public interface IObjectServices
    {
        string GetObjectDomainDN(IObjectCache cache);
    }
}
