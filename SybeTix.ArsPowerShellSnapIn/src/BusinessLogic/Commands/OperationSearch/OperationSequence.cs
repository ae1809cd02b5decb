using System.Collections.Generic;
using Microsoft.Practices.Unity;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Operations;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Requests;
using SybeTix.ArsPowerShellSnapIn.Common.DependencyInjection;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.OperationSearch
{
	/// <summary>
	/// Lazily pages through operation search results. Each page is fetched only when the previous
	/// one has been fully enumerated.
	/// </summary>
	public class OperationSequence : IOperationSequence
	{
		readonly IOperationSearchRequest request;
		IOperationReader reader;

		public OperationSequence(IOperationSearchRequest request)
		{
			this.request = request;
		}

		/// <summary>
		/// reader is set only by this injection method. Enumerating before the container runs it
		/// hits a null reader.
		/// </summary>
		[InjectionMethod]
		public void Initialize(IOperationReader operationReader)
		{
			this.reader = operationReader;
		}

		public IEnumerator<IOperation> GetEnumerator()
		{
			for (;;)
			{
				// Obtain the next page of operations from the Active Roles Server 
				// and get the enumerator for this page of operations
				var response = reader.ReadPage(request);
				int count = 0;

				using (var enumerator = response.Operations.GetEnumerator())
				{
					// Enumerate the obtained page
					while (enumerator.MoveNext())
					{
						var operation = enumerator.Current;
						++count;
						yield return operation;
					}
				}

				// A short page ends the sequence, and a full page always triggers another call.
				// Example: 200 operations with PageSize 100 make three calls returning 100, 100
				// and 0.
				if (count < request.PageSize)
				{
					// No more operations
					yield break;
				}
				else
				{
					// Get the next page of operations on the next Active Roles Server call
					request.Cookie = response.Cookie;
				}
			}
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		public void Dispose()
		{
			// Nothing to do really
		}
	}
}
