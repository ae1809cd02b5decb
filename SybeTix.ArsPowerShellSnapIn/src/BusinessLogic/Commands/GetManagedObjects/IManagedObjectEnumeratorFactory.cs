/*
 * Declares a parameterless factory producing IManagedObjectEnumerator instances on demand.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.GetManagedObjects
{
    public interface IManagedObjectEnumeratorFactory
    {
        IManagedObjectEnumerator CreateEnumerator();
    }
}
