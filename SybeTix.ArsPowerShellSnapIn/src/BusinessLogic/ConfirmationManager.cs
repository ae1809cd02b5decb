/*
 * Turns requests to create, modify or restore a directory object into confirmation prompts and
 * returns the host's answer, so callers go on only when it is true. Each method fills a
 * string-table template with the target details, uses the result as both the description and the
 * warning text under one shared caption, and hands it to the host services' ShouldProcess.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic
{
    internal sealed class ConfirmationManager : IConfirmationManager
    {
        private readonly IHostServices hostServices;

        public ConfirmationManager(IHostServices hostServices)
        {
            this.hostServices = hostServices;
        }

        #region IConfirmationManager Members

        /// <summary>
        /// The object class, name and parent fill placeholders 0, 1 and 2 of the creation template,
        /// in that order.
        /// </summary>
        bool IConfirmationManager.ConfirmObjectCreation(string objectClass, string name, string parent)
        {
            string query = string.Format(StringTable.ShouldProcessWarningForCreation, objectClass, name, parent);
            string caption = StringTable.ShouldProcessCaption;
            return hostServices.ShouldProcess(query, query, caption);
        }

        bool IConfirmationManager.ConfirmObjectChange(string target)
        {
            string query = string.Format(StringTable.ShouldProcessWarningForModification, target);
            string caption = StringTable.ShouldProcessCaption;
            return hostServices.ShouldProcess(query, query, caption);
        }

        bool IConfirmationManager.ConfirmObjectRestore(string target)
        {
           string query = string.Format(StringTable.ShouldProcessWarningForRestore, target);
           string caption = StringTable.ShouldProcessCaption;
           return hostServices.ShouldProcess(query, query, caption);
        }
        #endregion
    }
}
