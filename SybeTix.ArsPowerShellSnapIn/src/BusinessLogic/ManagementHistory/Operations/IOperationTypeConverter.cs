/*
 * Declares two-way mapping between OperationType values and their string form.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Operations
{
    public interface IOperationTypeConverter
    {
        OperationType ConvertFromString(string type);
        string ConvertToString(OperationType type);
    }
}
