using SybeTix.ArsPowerShellSnapIn.UI;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters
{
    /// <summary>
    /// Provides input that contains application tracing information supplied in command line interface.
    /// </summary>
    public interface IOperationIdentity
    {
        /// <summary>
        /// Gets the unique identifier that used for searching into trace logs. 
        /// </summary>
        string ID { get; }

        /// <summary>
        /// Gets the GUI operation that used for categorization of output entries. 
        /// </summary>
        OperationUI Operation { get; }
    }
}
