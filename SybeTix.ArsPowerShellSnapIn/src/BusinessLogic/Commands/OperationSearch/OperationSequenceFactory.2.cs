/*
 * Creates operation sequences for a search request and wraps sequences in a size-limited sequence.
 * Each new object goes through the service locator's BuildUp before it is returned, so injection
 * methods such as OperationSequence.Initialize run first.
 */
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Operations;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Requests;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.OperationSearch
{
    public class OperationSequenceFactory : IOperationSequenceFactory
    {
        public OperationSequenceFactory(IServiceLocator serviceLocator)
        {
            this.serviceLocator = serviceLocator;
        }
        
        public IOperationSequence Create(IOperationSearchRequest request)
        {
            var sequence = new OperationSequence(request);
            // Skipping BuildUp would return a sequence whose reader was never set.
            return serviceLocator.BuildUp(sequence);
        }
        
        public IOperationSequence Limit(IOperationSequence sequence, int sizeLimit)
        {
            var limitedSequence = new LimitedOperationSequence(sequence, sizeLimit);
            return serviceLocator.BuildUp(limitedSequence);
        }
        
        private readonly IServiceLocator serviceLocator;
    }
}
