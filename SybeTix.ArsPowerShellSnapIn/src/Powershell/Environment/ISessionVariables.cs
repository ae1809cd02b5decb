/*
 * Declares settable, typed properties for the last operation's ID and status, plus an integer for
 * the last proxy-address cmdlet.
 */
using System;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Operations;

namespace SybeTix.ArsPowerShellSnapIn.Powershell.Environment
{
	public interface ISessionVariables
	{			
		string LastOperationID { get; set; }

		OperationStatus LastOperationStatus { get; set; }

		Int32 LastProxyAddressCmdlet { get; set; }
	}
}
