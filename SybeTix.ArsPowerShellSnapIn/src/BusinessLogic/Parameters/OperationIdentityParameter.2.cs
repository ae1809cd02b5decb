/*
 * Holds an operation identity given either as a plain string or as an OperationUI; the constructor
 * used leaves the other field null. ID takes the operation's ID when an operation was supplied.
 */
using SybeTix.ArsPowerShellSnapIn.UI;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters
{
    public class OperationIdentityParameter : IOperationIdentity
    {
        private readonly string id;
        private readonly OperationUI operation;

        public OperationIdentityParameter(string id)
        {
            this.id = id;
        }
        public OperationIdentityParameter(OperationUI operation)
        {
            this.operation = operation;
        }

        public string ID
        {
            get
            {
                if (operation != null)
                    return operation.ID;
                return id;
            }
        }

        /// <summary>
        /// Null when built from a string ID.
        /// </summary>
        public OperationUI Operation
        {
            get { return operation; }
        }
    }
}
