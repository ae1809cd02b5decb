/*
 * Identifies an operation by its string ID together with its OperationUI object.
 */
using SybeTix.ArsPowerShellSnapIn.UI;
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters
{
    public interface IOperationIdentity
    {
        string ID { get; }
        OperationUI Operation { get; }
    }
}
