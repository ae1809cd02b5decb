using SybeTix.ArsPowerShellSnapIn.UI;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters
{
    /// <summary>
    ///     Defines the parameter specifying an operation.
    /// </summary>
    public class OperationIdentityParameter : IOperationIdentity
    {
        /// <summary>
        ///     Initializes the parameter with a specified operation ID string.
        /// </summary>
        /// <param name="id">The operation ID string.</param>
        public OperationIdentityParameter(string id)
        {
            // Only the ID string is set; Operation stays null.
            this.id = id;
        }

        /// <summary>
        ///     Initializes the parameter with the specified operation object.
        /// </summary>
        /// <param name="operation">The operation object to use.</param>
        public OperationIdentityParameter(OperationUI operation)
        {
            this.operation = operation;
        }

        #region IOperationIdentity Members

        /// <summary>
        ///     The unique identificator of the operation.
        /// </summary>
        public string ID
        {
            get
            {
                // An operation object, when given, takes precedence; the id field is null in that
                // case.
                if (operation != null)
                    return operation.ID;
                return id;
            }
        }

        /// <summary>
        ///     The corresponding operation object.
        /// </summary>
        public OperationUI Operation
        {
            get { return operation; }
        }

        #endregion

        /// <summary>
        /// Exactly one of these two is set, depending on which constructor was used.
        /// </summary>
        private readonly string id;
        private readonly OperationUI operation;
    }
}
