namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Classes
{
    /// <summary>
    /// The numeric values are explicit. An integer outside 0 to 4 can still be cast to this type
    /// but matches no member.
    /// </summary>
    public enum RemoteControlType
    {
        /// <summary>
        /// Remote control is disabled.
        /// </summary>
        Disable = 0,

        /// <summary>
        /// Enable input, notify user.
        /// </summary>
        EnableInputNotify = 1,

        /// <summary>
        /// Enable input, don't notify user.
        /// </summary>
        EnableInputNoNotify = 2,

        /// <summary>
        /// Enable, don't input, notify user.
        /// </summary>
        EnableNoInputNotify = 3,

        /// <summary>
        /// Enable, don't input, don't notify user.
        /// </summary>
        EnableNoInputNoNotify = 4
    }
}
