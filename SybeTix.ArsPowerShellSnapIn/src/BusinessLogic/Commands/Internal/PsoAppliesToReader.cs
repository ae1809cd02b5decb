/*
 * Creates the lazy applies-to enumerator for a given PSO DN. It takes the attribute scope query
 * from the environment, and the searcher and page size from the shared search services at the
 * moment of each Read.
 */
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services.Search;


namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.Internal
{
	public class PsoAppliesToReader
	{
		private readonly IEnvironment _environment;
		private readonly ISearchServices _searchServices;

		
		private PsoAppliesToReader(IEnvironment environment, ISearchServices searchServices)
		{
			_environment = environment;
			_searchServices = searchServices;
		}
		
		public static PsoAppliesToReader Create(IEnvironment environment, ISearchServices searchServices)
		{
			return new PsoAppliesToReader(environment, searchServices);
		}
		
		public IObjectSequence Read(string psoDN)
		{
			// A new enumerator per call, so each PSO DN gets its own query.
			return new PsoAppliesToEnumerator(_environment.AttributeScopeQuery, _searchServices.GetSearcher(), psoDN, _searchServices.SearchPreferences.PageSize);
		}
	}
}
