/*
 * Gives the two options for IUserClass.TsReconnectionAction, with explicit values 0 and 1.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Classes
{
    public enum ReconnectionActionType
    {
        AnyComputer = 0,

        OriginalComputerOnly = 1
    }
}
