using SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Operations;

namespace SybeTix.ArsPowerShellSnapIn.UI
{
    /// <summary>
    /// Provides information about a past management operation
    /// </summary>
    public class OperationInfo
    {
        private readonly string operationID;
        private readonly OperationStatus operationStatus;

        /// <summary>
        /// Both values are stored as given; nothing here checks them.
        /// </summary>
        public OperationInfo(string operationID, OperationStatus operationStatus)
        {
            this.operationID = operationID;
            this.operationStatus = operationStatus;
        }

        /// <summary>
        /// Gets the operation identifier
        /// </summary>
        public string OperationID { get { return operationID; } }

        /// <summary>
        /// Status of the operation, fixed when this object is created.
        /// </summary>
        public OperationStatus OperationStatus { get { return operationStatus; } }
    }
}
