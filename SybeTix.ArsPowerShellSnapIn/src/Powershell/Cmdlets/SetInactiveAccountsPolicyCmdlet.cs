/*
 * Writes the inactive-account policy through InactiveAccountsManager, then outputs the policy read
 * back from it. Everything happens once in BeginProcessing, before any pipeline input. Parameters
 * the caller leaves out stay null and are passed to SetPolicy as null.
 */
using System.Management.Automation;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory;
using SybeTix.ArsPowerShellSnapIn.Progress;


namespace SybeTix.ArsPowerShellSnapIn.Powershell.Cmdlets
{
	[Cmdlet("Set", "MELLEZOInactiveAccountsPolicy")]
	public class SetInactiveAccountsPolicyCmdlet : ParameterizedCmdlet
	{

		#region Parameters

		[Parameter]
		public int AccountExpiredPeriod { set { accountExpiration = value; } }

		[Parameter]
		public int PasswordNotChangedPeriod { set { passwordNotChanged = value; } }

		[Parameter]
		public int AccountNotLoggedOnPeriod { set { notLoggedOn = value; } }

		#endregion


		#region Non-public methods, CmdletBase overrides

		protected override void BeginProcessing()
		{
			InactiveAccountsManager.SetPolicy(accountExpiration, passwordNotChanged, notLoggedOn);
			this.WriteObject(InactiveAccountsManager.GetPolicy());
		}

		#endregion

		#region Private fields

		/// <summary>
		/// These are nullable so that an omitted parameter can be told apart from an explicit zero.
		/// </summary>
		private int? accountExpiration;
		private int? passwordNotChanged;
		private int? notLoggedOn;

		#endregion
	}
}
