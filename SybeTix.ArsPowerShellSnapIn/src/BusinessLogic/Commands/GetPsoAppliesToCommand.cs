/*
 * Requires Windows 2008 AD mode and builds SearchServices with no conditions or filters, plus a
 * PsoAppliesToReader sharing them. ProcessRecord takes the mandatory Identity from each record. It
 * resolves the identity to the DN of a msDS-PasswordSettings object and reads that object's
 * msDS-PSOAppliesTo links. It then caps them with the size limiter and writes them. In names-only
 * mode the names come from BeginProcessing and records are ignored.
 */
using System;

using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Filtering;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services.Search;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.Internal;
using SybeTix.ArsPowerShellSnapIn.Data;


namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands
{
	/// <summary>
	/// Enumerates objects which comprise the "applies to" set for the specified
	/// Password Settings Object (PSO).
	/// </summary>
	public class GetPsoAppliesToCommand
	{
		private readonly IEnvironment _environment;
		private readonly SearchServices _searchServices;
		private readonly PsoAppliesToReader _appliesToReader;

		public GetPsoAppliesToCommand(IEnvironment environment, IParameterCollection parameters)
		{
			environment.Requires.Windows2008AdMode();			
			_environment = environment;
			_searchServices = new SearchServices(environment, parameters, new ConditionCollection(), ClientSideFilter.Empty, LdapFilter.Empty);
			_appliesToReader = PsoAppliesToReader.Create(environment, _searchServices);
		}


		#region PowerShell cmdlet interface
		
		public void BeginProcessing()
		{
			if (_searchServices.SearchPreferences.ReturnPropertyNamesOnly)
			{
				_searchServices.GetWriter().WritePropertyNames();
			}
		}

		public void ProcessRecord(IParameterCollection record)
		{			
			if (_searchServices.SearchPreferences.ReturnPropertyNamesOnly)
			{
				return;
			}
		
			// Identity comes from each pipeline record, not from the constructor parameters, so
			// every record can name a different PSO.
			var identityParameter = record.Get(ParameterId.Identity);
			
			if (identityParameter.IsEmpty)
			{
				throw new IdentityException("Identity parameter is mandatory.");
			}

			// Value is cast to IIdentityParameter; any other type throws InvalidCastException.
			IObjectIdentity identity = ((IIdentityParameter)identityParameter.Value).Identity;
			// The lookup is given the msDS-PasswordSettings class name; a null result is reported
			// as an IdentityException naming the identity value.
			string psoDN = _environment.DNResolver.GetDN(identity, "msDS-PasswordSettings");

			if (psoDN == null)
			{
				throw new IdentityException(ErrorMessage.CannotResolveObjectForIdentity(identity.Value));
			}
			
			// The sequence is lazy, so the directory is queried only while the writer enumerates
			// the limiter.
			using (IObjectSequence appliesTo = _appliesToReader.Read(psoDN))
			using (var limiterAppliesTo = _searchServices.GetSizeLimiter().Limit(appliesTo))
			{
				_searchServices.GetWriter().WriteObjects(limiterAppliesTo);
			}
		}
		
		#endregion
	}
}
