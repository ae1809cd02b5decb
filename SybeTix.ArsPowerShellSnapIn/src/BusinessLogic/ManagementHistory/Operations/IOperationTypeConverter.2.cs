/*
 * Converts operation types between their string form and the OperationType enumeration.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Operations
{
    public interface IOperationTypeConverter
    {
        OperationType ConvertFromString(string type);

        string ConvertToString(OperationType type);
    }
}
