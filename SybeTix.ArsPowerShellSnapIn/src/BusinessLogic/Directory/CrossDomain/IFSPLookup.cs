/*
 * Declares a lookup that maps one cached directory object to another.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.CrossDomain
{
    public interface IFSPLookup
    {
        IObjectCache LookupFSP(IObjectCache sourceObject);
    }
}
