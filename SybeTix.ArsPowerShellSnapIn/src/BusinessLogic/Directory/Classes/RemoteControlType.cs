/*
 * Values run from Disable at 0 to EnableNoInputNoNotify at 4, and Disable is the default value.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.Classes
{
    public enum RemoteControlType
    {
        Disable = 0,
        EnableInputNotify = 1,
        EnableInputNoNotify = 2,
        EnableNoInputNotify = 3,
        EnableNoInputNoNotify = 4
    }
}
