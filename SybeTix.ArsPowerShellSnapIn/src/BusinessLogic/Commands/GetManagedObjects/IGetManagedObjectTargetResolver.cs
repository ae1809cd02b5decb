/*
 * Declares resolving an IParameterCollection to the target DN string passed to
 * IManagedObjectEnumerator.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.GetManagedObjects
{
    using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters;

    public interface IGetManagedObjectTargetResolver
    {
        string GetTargetDN(IParameterCollection parameters);
    }
}
