using SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Operations;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.Actions
{
    /// <summary>
    /// What a directory action left behind: the object's DN after it, and the operation the
    /// management service recorded for it with its status.
    /// </summary>
    public class ActionResult
    {
        public ActionResult(string resultDN, string operationID, OperationStatus operationStatus)
        {
            ResultDN = resultDN;
            OperationID = operationID;
            OperationStatus = operationStatus;
        }

        public string ResultDN { get; private set; }

        public string OperationID { get; private set; }

        public OperationStatus OperationStatus { get; private set; }
    }
}
