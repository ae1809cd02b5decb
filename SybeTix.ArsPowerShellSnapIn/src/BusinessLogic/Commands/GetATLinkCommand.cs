/*
 * Sets up an AT link query and hands it to GetObjectCommand. The constructor requires an Active
 * Roles server and forces the object type to edsACE. It defaults the search root to the AT Links
 * configuration container and ANDs the LDAP filters that ATLinkFilteringPreferences builds from
 * the parameters. BeginProcessing and ProcessRecord just forward to the inner command.
 */
using System;

using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Filtering;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.Internal;
using SybeTix.ArsPowerShellSnapIn.Data;


namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands
{
	public class GetATLinkCommand
	{
		private readonly GetObjectCommand _innerCommand;


		public GetATLinkCommand(IEnvironment environment, IParameterCollection inputParameters)
		{
			environment.Requires.ActiveRolesServer();
		
			var parameters = new ParameterCollection(inputParameters);	
			// Type is set unconditionally, so any type the caller passed is overridden.
			parameters.Set(ParameterId.Type, "edsACE");
			// An explicit SearchRoot is kept; the AT Links container is only the fallback.
			if (parameters.Get(ParameterId.SearchRoot).IsEmpty)
			{
				parameters.Set(ParameterId.SearchRoot, IdentityParameter.FromDN("CN=AT Links,CN=Configuration"));
			}
			
			var guidFilterBuilder = new Services.IdentityLdapFilterBuilder.IdentityGuidLdapFilterBuilder(environment.GuidResolver);
			var sidFilterBuilder = new IdentitySidLdapFilterBuilder(environment.SidResolver);
			var preferences = new ATLinkFilteringPreferences(guidFilterBuilder, sidFilterBuilder, parameters);
		
			// Each property returns LdapFilter.Empty when its parameter was not supplied; the rest
			// narrow the search together.
			var ldapFilter = LdapFilter.And(new[] {
				preferences.AccessTemplateLdapFilter,
				preferences.LinkEnabledLdapFilter,
				preferences.LinkFlagsLdapFilter,
				preferences.SecurableObjectLdapFilter,
				preferences.SynchronizedWithADLdapFilter,
				preferences.TrusteeLdapFilter
			});
		
			// The Predefined switch goes in as an attribute condition, not into the LDAP filter,
			// and no client-side filter is used.
			_innerCommand = GetObjectCommand.Create(environment, parameters, ATLinkConditions.GetConditions(parameters), ClientSideFilter.Empty, ldapFilter);
		}


		public void BeginProcessing()
		{
			_innerCommand.BeginProcessing();
		}
		
		public void ProcessRecord(IParameterCollection record)
		{
			_innerCommand.ProcessRecord(record);
		}
	}
}
