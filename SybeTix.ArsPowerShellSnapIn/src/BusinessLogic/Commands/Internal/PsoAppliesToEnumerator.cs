/*
 * Lazily lists the objects a Password Settings Object applies to. It runs a paged attribute scope
 * query over the PSO's msDS-PSOAppliesTo attribute and yields each result. Nothing is queried
 * until enumeration, and enumerating again reruns the query.
 */
using System.Collections.Generic;

using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services.ASQ;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services.Search;


namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.Internal
{
	public class PsoAppliesToEnumerator : IObjectSequence
	{
		private readonly IAttributeScopeQuery _asq;
		private readonly IObjectSearcher _searcher;
		private readonly string _psoDN;
		private readonly int _pageSize;

		public PsoAppliesToEnumerator(IAttributeScopeQuery asq, IObjectSearcher searcher, string psoDN, int pageSize)
		{
			_asq = asq;
			_searcher = searcher;
			_psoDN = psoDN;
			_pageSize = pageSize;			
		}

		#region IEnumerable<IObjectCache> Members

		public IEnumerator<IObjectCache> GetEnumerator()
		{			
			foreach (IObjectCache appliesTo in _asq.SearchDirect(_searcher, _psoDN, "msDS-PSOAppliesTo", _pageSize))
			{
				yield return appliesTo;
			}
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		/// <summary>
		/// Dispose has no work; the query lives only inside the iterator.
		/// </summary>
		public void Dispose()
		{
		}

		#endregion
	}
}
