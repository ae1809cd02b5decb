/*
 * Writes a whole operation sequence by enumerating it and handing each operation, in order, to the
 * single-operation writer.
 */
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Operations;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.OperationSearch
{
    public class OperationsWriter : IOperationsWriter
    {
        public OperationsWriter(IOperationWriter writer)
        {
            this.writer = writer;
        }

        /// <summary>
        /// Explicit implementation, callable only through IOperationsWriter; an OperationSequence
        /// fetches its next page only when this loop reaches it.
        /// </summary>
        void IOperationsWriter.Write(IOperationSequence operations)
        {
            foreach (IOperation operation in operations)
            {
                writer.Write(operation);
            }
        }
        
        private readonly IOperationWriter writer;
    }
}
