/*
 * Exposes RegisterCommand and an IsLastCommand check, neither of which takes arguments.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory
{
    public interface IProxyAddressesTracker
    {
        void RegisterCommand();

        bool IsLastCommand();
    }
}
