/*
 * Streams every operation of a sequence to a single-operation writer, one at a time, in the order
 * the sequence yields them.
 */
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Operations;
using SybeTix.ArsPowerShellSnapIn.Utility;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.OperationSearch
{
	public class OperationsWriter : IOperationsWriter
	{
		private readonly IOperationWriter writer;

		public OperationsWriter(IOperationWriter writer)
		{
			this.writer = writer;
		}

		void IOperationsWriter.Write(IOperationSequence operations)
		{
			// The loop drives the enumeration, so any page reads the sequence performs happen
			// while writing is in progress.
			foreach (var operation in operations)
			{
				writer.Write(operation);
			}
		}
	}
}
