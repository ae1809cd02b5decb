/*
 * Converts an array of XML operations into IOperation objects one by one through the injected
 * IOperationBuilder, preserving their order.
 */
using System.Collections.Generic;
using SybeTixServer.XmlObjects;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Operations
{
	public class OperationListBuilder : IOperationListBuilder
	{
		private readonly IOperationBuilder operationBuilder;

		public OperationListBuilder(IOperationBuilder operationBuilder)
		{
			this.operationBuilder = operationBuilder;
		}

		public IEnumerable<IOperation> CreateOperationList(XmlOperation[] xmlOperations)
		{
			var result = new List<IOperation>();
			// A null array returns an empty list; an exception from any single element stops the
			// whole conversion.
			if (xmlOperations != null)
			{
				foreach (var xmlOperation in xmlOperations)
				{
					result.Add(operationBuilder.CreateOperation(xmlOperation));
				}
			}

			return result;
		}
	}
}
