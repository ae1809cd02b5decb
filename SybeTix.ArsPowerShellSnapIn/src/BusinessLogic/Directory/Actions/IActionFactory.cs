/*
 * Creates IDirectoryAction objects for move, rename, delete, delete tree, deprovision, restore and
 * two permanent-delete variants; each one runs later through IDirectoryAction.Execute with a set
 * of controls.
 */
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.RestoreDeleted;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.Actions
{
    public interface IActionFactory
    {
        IDirectoryAction NewMoveAction(string objectDN, string newContainerDN);
        IDirectoryAction NewRenameAction(string objectDN, string newRDN);
        IDirectoryAction NewDeleteAction(string objectDN);
        IDirectoryAction NewDeleteTreeAction(string objectDN);
        IDirectoryAction NewDeprovisionAction(string objectDN);
        IDirectoryAction NewRestoreAction(string objectDN);
        /// <summary>
        /// The permanent-delete actions take an IRestoreServices and an IObjectCache instead of a
        /// DN string.
        /// </summary>
        IDirectoryAction NewPermanentDeleteTreeAction(
            IRestoreServices restoreService,
            IObjectCache cache);
        IDirectoryAction NewPermanentDeleteAction(
            IRestoreServices restoreService,
            IObjectCache cache);
    }
}
