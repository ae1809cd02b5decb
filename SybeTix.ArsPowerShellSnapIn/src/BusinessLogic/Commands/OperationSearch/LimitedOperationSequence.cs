/*
 * Wraps another operation sequence, yields at most sizeLimit items from it, and writes a host
 * warning when the inner sequence still holds more. The host services arrive through the Unity
 * injection method, so Initialize must have run before any enumeration goes past the limit.
 */
using System.Collections;
using System.Collections.Generic;
using Microsoft.Practices.Unity;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Operations;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.OperationSearch
{
	public class LimitedOperationSequence : IOperationSequence
	{
		private readonly IOperationSequence innerSequence;
		private readonly int sizeLimit;
		private IHostServices hostServices;

		public LimitedOperationSequence(IOperationSequence operationSequence, int sizeLimit)
		{
			innerSequence = operationSequence;
			this.sizeLimit = sizeLimit;
		}

		[InjectionMethod]
		public void Initialize(IHostServices hostSrv)
		{
			hostServices = hostSrv;
		}

		public IEnumerator<IOperation> GetEnumerator()
		{
			int count = 0;
			foreach (IOperation operation in innerSequence)
			{
				// The item is counted before the check. With sizeLimit 2, items one and two are
				// yielded and a third makes count 3, so the warning fires only when a surplus item
				// actually exists. An inner sequence of exactly two items ends without a warning.
				if (++count > sizeLimit)
				{
					hostServices.WriteWarning(string.Format(StringTable.WarningMoreDataAvailable, sizeLimit));
					yield break;
				}
				yield return operation;
			}
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		public void Dispose()
		{
			innerSequence.Dispose();
		}
	}
}
