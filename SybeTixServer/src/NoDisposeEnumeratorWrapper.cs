using System.Collections;
using System.Collections.Generic;

namespace SybeTixServer
{
	/// <summary>
	/// Hands out an enumerator whose Dispose leaves the wrapped one open, so that a foreach over a
	/// response does not close the results the response still owns.
	/// </summary>
	internal sealed class NoDisposeEnumeratorWrapper<T> : IEnumerator<T>
	{
		private readonly IEnumerator<T> _inner;

		public NoDisposeEnumeratorWrapper(IEnumerator<T> inner)
		{
			_inner = inner;
		}

		public T Current
		{
			get { return _inner.Current; }
		}

		object IEnumerator.Current
		{
			get { return _inner.Current; }
		}

		public bool MoveNext()
		{
			return _inner.MoveNext();
		}

		public void Reset()
		{
			_inner.Reset();
		}

		public void Dispose()
		{
			// The wrapped enumerator belongs to the response, which disposes it.
		}
	}
}
