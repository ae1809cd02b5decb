/*
 * Picks how group membership is read based on the connected server type. Create reads the Nested
 * switch and returns AdMemberOfReader for any server other than Active Roles, otherwise
 * ArsMemberOfReader. Each Read builds a new lazy enumerator for one DN from the environment's
 * attribute scope query. It uses the current searcher and the page size from the shared search
 * services.
 */
using System.Management.Automation;

using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services.Search;


namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.Internal
{
	public abstract class MemberOfReader
	{
		public abstract IObjectSequence Read(string groupDN);
	
	
		public static MemberOfReader Create(IEnvironment environment, ISearchServices searchServices, IParameterCollection parameters)
		{
			ParameterValue nestedParameter = parameters.Get(ParameterId.Nested);
			// Nested is true only when the switch is present and set; omitting it or passing
			// $false both give direct membership only.
			var nested = !nestedParameter.IsEmpty && (bool)(SwitchParameter)nestedParameter.Value;

			// Every server type except ActiveRolesServer, ADAM included, goes down the plain AD
			// path.
			if (environment.Directory.ServerType != DirectoryAccess.ServerType.ActiveRolesServer)
			{
				return new AdMemberOfReader(environment, searchServices, nested);
			}

			return new ArsMemberOfReader(environment, searchServices, nested);
		}
	}
	
	
	public class AdMemberOfReader : MemberOfReader
	{
		private readonly IEnvironment _environment;
		private readonly ISearchServices _searchServices;
		private readonly bool _nested;

		public AdMemberOfReader(IEnvironment environment, ISearchServices searchServices, bool nested)
		{
			_environment = environment;
			_searchServices = searchServices;
			_nested = nested;
		}

		public override IObjectSequence Read(string groupDN)
		{
			// The AD enumerator is also given the object cache builder and class factory from the
			// environment.
			return new AdMemberOfEnumerator(
				_environment.AttributeScopeQuery, 
				_environment.ObjectCacheBuilder, 
				_environment.ClassFactory, 
				_searchServices.GetSearcher(), 
				groupDN, 
				_searchServices.SearchPreferences.PageSize, 
				_nested);
		}
	}
	
	
	public class ArsMemberOfReader : MemberOfReader
	{
		private readonly IEnvironment _environment;
		private readonly ISearchServices _searchServices;
		private readonly bool _nested;

		public ArsMemberOfReader(IEnvironment environment, ISearchServices searchServices, bool nested)
		{
			_environment = environment;
			_searchServices = searchServices;
			_nested = nested;
		}
		
		public override IObjectSequence Read(string groupDN)
		{
			// The Active Roles enumerator needs only the query, searcher, DN, page size and nested
			// flag.
			return new ArsMemberOfEnumerator(
				_environment.AttributeScopeQuery,
				_searchServices.GetSearcher(),
				groupDN,
				_searchServices.SearchPreferences.PageSize,
				_nested);
		}
	}
}
