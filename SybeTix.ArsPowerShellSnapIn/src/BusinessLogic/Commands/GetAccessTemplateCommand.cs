/*
 * Sets up an access template query and hands it to GetObjectCommand. It requires an Active Roles
 * server, forces the type to edsAccessTemplate and defaults the search root to the Access
 * Templates configuration container. Its only criterion is the Predefined condition, with no extra
 * LDAP or client filter.
 */
using System;

using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Filtering;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.Internal;
using SybeTix.ArsPowerShellSnapIn.Data;


namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands
{
	public class GetAccessTemplateCommand
	{
		private readonly GetObjectCommand _innerCommand;


		public GetAccessTemplateCommand(IEnvironment environment, IParameterCollection inputParameter)
		{
			environment.Requires.ActiveRolesServer();
		
			var parameters = new ParameterCollection(inputParameter);
			// Set unconditionally, so a caller-supplied type is replaced.
			parameters.Set(ParameterId.Type, "edsAccessTemplate");
			// An explicit SearchRoot is kept; the Access Templates container is only the fallback.
			if (parameters.Get(ParameterId.SearchRoot).IsEmpty)
			{
				parameters.Set(ParameterId.SearchRoot, IdentityParameter.FromDN("CN=Access Templates,CN=Configuration"));
			}
		
			_innerCommand = GetObjectCommand.Create(environment, parameters, AccessTemplateConditions.GetConditions(parameters), ClientSideFilter.Empty, LdapFilter.Empty);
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
