/*
 * Builds operation sequences for a search request and can wrap a sequence in a size-limited one;
 * each new instance is passed through the service locator's BuildUp, and BuildUp's result is what
 * the caller gets.
 */
using Microsoft.Practices.Unity;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Requests;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.OperationSearch
{
	public class OperationSequenceFactory : IOperationSequenceFactory
	{
		readonly IServiceLocator serviceLocator;

		public OperationSequenceFactory(IServiceLocator serviceLocator)
		{
			this.serviceLocator = serviceLocator;
		}

		public IOperationSequence Create(IOperationSearchRequest request)
		{
			var sequence = new OperationSequence(request);
			// OperationSequence gets its reader only through its [InjectionMethod] Initialize, so
			// the value returned here is BuildUp's result, not the bare new instance.
			return serviceLocator.BuildUp(sequence);
		}

		public IOperationSequence Limit(IOperationSequence sequence, int sizeLimit)
		{
			var limitedSequence = new LimitedOperationSequence(sequence, sizeLimit);
			return serviceLocator.BuildUp(limitedSequence);
		}
	}
}
