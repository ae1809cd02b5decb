/*
 * Builds an IRootDSE view from an object cache.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic
{
    public interface IRootDSEFactory
    {
        IRootDSE Create(IObjectCache cache);
    }
}
