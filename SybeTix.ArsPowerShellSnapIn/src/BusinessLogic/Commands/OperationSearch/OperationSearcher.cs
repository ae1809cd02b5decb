/*
 * Runs a search from a config. The request builder turns the config into a request, and the
 * factory creates the operation sequence for it. A positive SizeLimit wraps that sequence in the
 * factory's limiting sequence, while a SizeLimit of zero returns it without a limit.
 */
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Requests;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.OperationSearch
{
	public class OperationSearcher : IOperationSearcher
	{
		private readonly IOperationSearchRequestBuilder requestBuilder;
		private readonly IOperationSequenceFactory operationSequenceFactory;

		public OperationSearcher(IOperationSearchRequestBuilder requestBuilder, IOperationSequenceFactory operationSequenceFactory)
		{
			this.requestBuilder = requestBuilder;
			this.operationSequenceFactory = operationSequenceFactory;
		}

		#region Implementation of IOperationSearcher

		IOperationSequence IOperationSearcher.Execute(IOperationSearchConfig config)
		{
			var request = requestBuilder.CreateRequest(config);
			using (IOperationSequence sequence = operationSequenceFactory.Create(request))
			{
                return (config.SizeLimit > 0) ? operationSequenceFactory.Limit(sequence, config.SizeLimit) : sequence;
			}
		}

		#endregion
	}
}
