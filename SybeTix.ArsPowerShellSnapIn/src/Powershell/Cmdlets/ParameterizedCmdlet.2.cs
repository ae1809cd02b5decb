/*
 * Base cmdlet that keeps two parameter collections and builds the dependency container for a
 * directory connection. Parameters and Record are created once per cmdlet instance and never
 * replaced, so values stored in one processing stage are still there in the next. The typed
 * getters read from these collections and fall back to a default. GetContainer(IDirectoryEx) first
 * opens an ArsConnection and stores it on the directory with SetCookie. It then asks
 * RootConfiguration for the directory's container, passing this cmdlet along with its runtime,
 * session state and invocation.
 */
using System.Management.Automation;
using System.Net;
using Microsoft.Practices.Unity;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters;
using SybeTix.ArsPowerShellSnapIn.Data;
using SybeTix.ArsPowerShellSnapIn.DirectoryAccess;
using SybeTix.ArsPowerShellSnapIn.Configuration;
using SybeTix.ArsPowerShellSnapIn.Powershell.Environment;

namespace SybeTix.ArsPowerShellSnapIn.Powershell.Cmdlets
{
    public class ParameterizedCmdlet : PSCmdlet, IContainerBuilder
	{
		#region Fields

		private readonly ParameterCollection parameters = new ParameterCollection();
		private readonly ParameterCollection record = new ParameterCollection();
		#endregion

		#region Properties

		protected ParameterCollection Parameters
		{
			get { return parameters; }
		}

		protected ParameterCollection Record
		{
			get { return record; }
		}

		#endregion

		#region Helpers

		/// <summary>
		/// Fills in the value only when the caller left the parameter empty.
		/// </summary>
		protected void SetDefaultValue(ParameterId id, object value)
		{
			// Call it after binding, in BeginProcessing or later, because a value the user gave
			// wins: with -SizeLimit 5 bound, SetDefaultValue(ParameterId.SizeLimit, 1000) keeps 5.
			if (Parameters.Get(id).IsEmpty)
			{
				Parameters.Set(id, value);
			}
		}

		protected T GetParamValue<T>(ParameterId id, T defaultValue = default(T))
		{
			ParameterValue param = Parameters.Get(id);
			if (!param.IsEmpty)
			{
				// Throws InvalidCastException when the stored value is not a T.
				return (T)param.Value;
			}
			return defaultValue;
		}

		protected T GetRecordValue<T>(ParameterId id, T defaultValue = default(T))
		{
			// Same lookup as GetParamValue but on Record. An empty entry gives defaultValue, or
			// default(T) such as null or 0 when none is passed, and a stored value of another type
			// throws InvalidCastException.
			ParameterValue param = Record.Get(id);
			if (!param.IsEmpty)
			{
				return (T)param.Value;
			}
			return defaultValue;
		}
	    #endregion  

		/// <summary>
		/// Opens the connection and attaches it to the directory before building the container, so
		/// registered services find a connected directory.
		/// </summary>
		public IUnityContainer GetContainer(IDirectoryEx directory)
		{
			var environment = new PowershellEnvironment(
				directory,
				new HostServicesImpl(CommandRuntime));

			// The flag argument is true only for an ActiveRoles server. The password is read out
			// as plain text for the string-based NetworkCredential constructor.
			var connectionParameters = new ConnectionParameters(
				directory.ServerName,
				directory.ServerType == ServerType.ActiveRoles,
				new NetworkCredential(
					directory.Credential.FullUserName,
					directory.Credential.GetNonSecurePassword()),
				false);

			var connection = ArsConnection.Create(environment, connectionParameters);
			directory.SetCookie(connection);
			return RootConfiguration.GetDirectoryConfig(
				directory,
				CommandRuntime,
				this,
				SessionState,
				MyInvocation);
		}
	} //ParameterizedCmdlet
} //namespace SybeTix.ArsPowerShellSnapIn.Powershell.Cmdlets
