using SybeTix.ArsPowerShellSnapIn.BusinessLogic;
using SybeTix.ArsPowerShellSnapIn.Data;
using System.Management.Automation;

namespace SybeTix.ArsPowerShellSnapIn.Powershell.Cmdlets
{
    /// <summary>
    /// Sets computer attributes
    /// </summary>
    public class SetComputerBaseCmdlet : SetObjectBaseCmdlet
    {
        #region Parameters
        /// <summary>
        /// Specifies the security account manager (SAM) account name of the computer.
        /// </summary>
        [Parameter]
        [Alias("ComputerName", "san")]
        public string SamAccountName
        {
            // These setters store values as given, and null or an empty string is not filtered out
            // here.
            set { Parameters.Set(ParameterId.SamAccountName, value); }
        }

        /// <summary>
        /// Specify the managedBy attribute value.
        /// </summary>
        [Parameter]
        [Alias("PrimaryOwner")]
        public IdentityParameter ManagedBy
        {
            set { Parameters.Set(ParameterId.ManagedBy, value); }
        }

        /// <summary>
        /// The text string that describes the computer's physical location.
        /// </summary>
        [Parameter]
        public string Location
        {
            set { Parameters.Set(ParameterId.Location, value); }
        }

        /// <summary>
        /// The password that is assigned to the computer account.
        /// </summary>
        [Parameter]
        public string Password
        {
            // The password is stored under the UserPassword key, which is the same key a user
            // password would use.
            set { Parameters.Set(ParameterId.UserPassword, value); }
        }
        #endregion
    }

}
