/*
 * Runs a directory object query for a PowerShell cmdlet. The constructor builds a SearchServices
 * from the parameters and the caller's conditions, client filter and LDAP filter. BeginProcessing
 * writes only the property names when the search preferences ask for names only. ProcessRecord
 * turns each pipeline record into an IdentityDescriptor, searches for it, caps the results through
 * the size limiter and writes them. In names-only mode ProcessRecord writes nothing, so that
 * output comes only from BeginProcessing.
 */
using System;

using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Filtering;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services.Search;


namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands
{
	public class BaseGetObjectCommand
	{
		private readonly IEnvironment _environment;
		private readonly SearchServices _searchServices;

		public BaseGetObjectCommand(IEnvironment environment, IParameterCollection parameters, IConditions externalConditions, IClientSideFilter externalClientFilter, LdapFilter externalLdapFilter)
		{
			_environment = environment;
			_searchServices = new SearchServices(environment, parameters, externalConditions, externalClientFilter, externalLdapFilter);
		}

		#region PowerShell cmdlet interface
		
		public virtual void BeginProcessing()
		{
			if (_searchServices.SearchPreferences.ReturnPropertyNamesOnly)
			{
				_searchServices.GetWriter().WritePropertyNames();
			}
		}

		public virtual void ProcessRecord(IParameterCollection record)
		{			
			if (_searchServices.SearchPreferences.ReturnPropertyNamesOnly)
			{
				// In names-only mode the names were already written once in BeginProcessing, so
				// per-record searches are skipped.
				return;
			}

			// The object type from the search preferences goes into the descriptor with the
			// record, so identity lookup is tied to that type.
			var identity = new IdentityDescriptor(_environment.DNResolver, _searchServices.SearchPreferences.Type, record);
			
			// The limiter wraps the sequence, so the writer sees at most the configured size
			// limit; both are disposed once writing ends, the limiter first.
			using (IObjectSequence objects = _searchServices.IdentitySearch(identity))
			using (var limiter = _searchServices.GetSizeLimiter().Limit(objects))
			{
				_searchServices.GetWriter().WriteObjects(limiter);
			}
		}
		
		#endregion
	}
}
