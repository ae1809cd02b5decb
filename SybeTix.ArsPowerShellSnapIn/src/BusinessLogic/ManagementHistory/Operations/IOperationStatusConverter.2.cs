/*
 * Converts operation statuses between their string form and the OperationStatus enumeration.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Operations
{
    public interface IOperationStatusConverter
    {
        OperationStatus ConvertFromString(string status);

        string ConvertToString(OperationStatus status);
    }
}
