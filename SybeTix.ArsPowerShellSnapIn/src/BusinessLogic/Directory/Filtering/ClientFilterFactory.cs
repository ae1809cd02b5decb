/*
 * Creates client-side filters. CreateFilterForConditions applies the given conditions with the
 * given wildcard mode on top of the empty base filter, and And wraps several filters in one
 * composite.
 */
using System.Collections.Generic;
using System.DirectoryServices;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Filtering;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.Filtering
{
	internal class ClientFilterFactory : IClientFilterFactory
	{
		public IClientSideFilter CreateFilterForConditions(IConditions conditions, WildcardMode wildcardMode)
		{
			var filter = new ClientSideFilterWithConditions(ClientSideFilter.Empty, conditions, wildcardMode);
			return filter;
		}

		public IClientSideFilter And(IEnumerable<IClientSideFilter> filters)
		{
			return new CompositeClientSideFilter(filters);
		}
	}
}
