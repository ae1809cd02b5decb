/*
 * Disconnect is 0, so it is also the default value of this enum.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.Classes
{
    public enum BrokenConnectionActionType
    {
        Disconnect = 0,
        Terminate = 1
    }
}
