/*
 * Streams every operation matching a search by reading the result one page at a time. Each pass of
 * the enumerator asks the injected reader for a page using the stored request and yields that
 * page's operations in order. While the response reports more results, it copies the response
 * cookie into the request and asks again. The reader is set only by the Unity injection method
 * Initialize, so the sequence must be built up by the container before it is enumerated. The
 * request object is changed during enumeration.
 */
using System.Collections;
using System.Collections.Generic;
using Microsoft.Practices.Unity;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Operations;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Requests;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Responses;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.OperationSearch
{
    public class OperationSequence : IOperationSequence
    {
        public OperationSequence(IOperationSearchRequest request)
        {
            this.request = request;
        }
        
        /// <summary>
        /// Unity calls this during BuildUp; until then the reader field is null.
        /// </summary>
        [InjectionMethod]
        public void Initialize(IOperationReader operationReader)
        {
            this.reader = operationReader;
        }

        // reads the result page by page and yields every operation
        public IEnumerator<IOperation> GetEnumerator()
        {
            while (true)
            {
                IOperationSearchResponse page = reader.ReadPage(request);
                foreach (IOperation operation in page.Operations)
                {
                    yield return operation;
                }
                if (!page.MoreResultsAvailable)
                {
                    break;
                }
                // The cookie stays on the request after the loop ends, so a later enumeration
                // passes the last cookie to ReadPage rather than the request's initial value.
                request.Cookie = page.Cookie;   // go for next page
            }
        }
        
        #region IEnumerable<IOperation> Members
        
        /// <summary>
        /// Non-generic enumeration runs the same paging iterator.
        /// </summary>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
        
        #endregion
        
        public void Dispose()
        {
        }
        
        private readonly IOperationSearchRequest request;
        private IOperationReader reader;
    }
}
