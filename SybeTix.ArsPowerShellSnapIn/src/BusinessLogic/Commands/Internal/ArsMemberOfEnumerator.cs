/*
 * Lazily lists the groups an object belongs to on an Active Roles server. It runs a paged
 * attribute scope query over edsaMemberOf. Then, only when nested is set, it runs a second query
 * over edsaMemberOfIndirect. Results arrive direct groups first, then indirect ones. Each new
 * enumeration reruns the queries.
 */
using System.Collections.Generic;

using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services.ASQ;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services.Search;


namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.Internal
{
	public class ArsMemberOfEnumerator : IObjectSequence
	{		
		private readonly IAttributeScopeQuery _asq;
		private readonly IObjectSearcher _searcher;
		private readonly string _objectDN;
		private readonly int _pageSize;
		private readonly bool _nested;

		
		public ArsMemberOfEnumerator(IAttributeScopeQuery asq, IObjectSearcher searcher, string objectDN, int pageSize, bool nested)
		{
			_asq = asq;
			_searcher = searcher;
			_objectDN = objectDN;
			_pageSize = pageSize;
			_nested = nested;
		}

		#region IEnumerable<IObjectCache> Members

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		/// <summary>
		/// Dispose has no work: queries run only while GetEnumerator is iterated, not on
		/// construction.
		/// </summary>
		public void Dispose()
		{
		}

		public IEnumerator<IObjectCache> GetEnumerator()
		{			
			foreach (var current in _asq.SearchDirect(_searcher, _objectDN, "edsaMemberOf", _pageSize))
			{
				yield return current;
			}
			
			// The indirect query starts only after every direct result has been yielded and only
			// in nested mode.
			if (_nested)
			{
				foreach (var current in _asq.SearchDirect(_searcher, _objectDN, "edsaMemberOfIndirect", _pageSize))
				{
					yield return current;
				}
			}
		}

		#endregion
	}
}
