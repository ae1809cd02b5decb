using System.Management.Automation;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Classes;

namespace SybeTix.ArsPowerShellSnapIn.Cmdlets
{
    /// <summary>
    ///     Enables a user account.
    /// </summary>
    [Cmdlet(VerbsLifecycle.Enable, "MELLEZOUser", SupportsShouldProcess = true)]
    public class EnableUserCmdlet : UserSetSingleAttrCmdletBase
    {
        /// <summary>
        ///     Enables a user account.
        /// </summary>
        protected override void ModifyUser(IUserClass user)
        {
            // Enable and Disable differ only in this value; the lookup and the rest of the work
            // come from UserSetSingleAttrCmdletBase.
            user.AccountIsDisabled = false;
        }
    }

    /// <summary>
    ///     Disables a user account.
    /// </summary>
    [Cmdlet(VerbsLifecycle.Disable, "MELLEZOUser", SupportsShouldProcess = true)]
    public class DisableUserCmdlet : UserSetSingleAttrCmdletBase
    {
        /// <summary>
        ///     Disables a user account.
        /// </summary>
        protected override void ModifyUser(IUserClass user)
        {
            user.AccountIsDisabled = true;
        }
    }

    /// <summary>
    ///     Unlocks a user account.
    /// </summary>
    [Cmdlet(VerbsCommon.Unlock, "MELLEZOUser", SupportsShouldProcess = true)]
    public class UnlockUserCmdlet : UserSetSingleAttrCmdletBase
    {
        /// <summary>
        ///     Unlocks a user account.
        /// </summary>
        protected override void ModifyUser(IUserClass user)
        {
            // Unlock is a method call rather than a flag assignment, and it is the only change
            // made by this cmdlet.
            user.Unlock();
        }
    }

}
