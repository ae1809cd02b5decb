/*
 * Declares two-way mapping between OperationStatus values and their string form.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Operations
{
    public interface IOperationStatusConverter
    {
        OperationStatus ConvertFromString(string status);
        string ConvertToString(OperationStatus status);
    }
}
