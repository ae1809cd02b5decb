/*
 * Creates an IRootDSE from a given IObjectCache, one call per cache.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.Classes
{
    public interface IRootDSEFactory
    {
        IRootDSE Create(IObjectCache cache);
    }
}
