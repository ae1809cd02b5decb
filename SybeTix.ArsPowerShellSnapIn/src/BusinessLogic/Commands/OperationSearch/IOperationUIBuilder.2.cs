/*
 * Declares mapping one IOperation to the OperationUI type from the snap-in's UI namespace.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.OperationSearch
{
    using SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Operations;
    using SybeTix.ArsPowerShellSnapIn.UI;

    public interface IOperationUIBuilder
    {
        OperationUI CreateOperationUI(IOperation operation);
    }
}
