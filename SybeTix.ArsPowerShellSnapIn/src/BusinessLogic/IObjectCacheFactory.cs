/*
 * Creates an IObjectCache for a DN, through one method only.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic
{
    public interface IObjectCacheFactory
    {
        IObjectCache Create(string dn);
    }
}
