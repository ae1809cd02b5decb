/*
 * Creates directory actions as IDirectoryAction objects: move, rename, delete, delete tree,
 * deprovision, restore and two kinds of permanent delete. Each action gets the operation status
 * converter given at construction. The DN-based actions also get the shared directory, while the
 * permanent-delete actions instead take restore services and an object cache on each call. The
 * factory only builds actions; callers run them.
 */
using SybeTix.ArsPowerShellSnapIn.DirectoryAccess;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Operations;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.RestoreDeleted;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.Actions
{
    class ActionFactory : IActionFactory
    {
        private readonly IDirectory directory;
        private readonly IOperationStatusConverter converter;

        public ActionFactory(IDirectory directory, IOperationStatusConverter converter)
        {
            this.directory = directory;
            this.converter = converter;
        }

        /// <summary>
        /// Explicit implementation, so it can only be reached through an IActionFactory reference,
        /// not on an ActionFactory variable.
        /// </summary>
        IDirectoryAction IActionFactory.NewMoveAction(string objectDN, string newContainerDN)
        {
            return new MoveAction(directory, converter, objectDN, newContainerDN);
        }

        IDirectoryAction IActionFactory.NewRenameAction(string objectDN, string newRDN)
        {
            return new RenameAction(directory, converter, objectDN, newRDN);
        }

        IDirectoryAction IActionFactory.NewDeleteAction(string objectDN)
        {
            return new DeleteAction(directory, converter, objectDN);
        }

        IDirectoryAction IActionFactory.NewDeleteTreeAction(string objectDN)
        {
            return new DeleteTreeAction(directory, converter, objectDN);
        }

        /// <summary>
        /// Public method, so unlike the explicit ones it can be called directly on an ActionFactory
        /// reference.
        /// </summary>
        public IDirectoryAction NewDeprovisionAction(string objectDN)
        {
            return new DeprovisionAction(directory, converter, objectDN);
        }

        public IDirectoryAction NewRestoreAction(string objectDN)
        {
            return new RestoreAction(directory, converter, objectDN);
        }

        /// <summary>
        /// Takes no DN, and the directory field is not passed; the target comes only through the
        /// cache argument.
        /// </summary>
        IDirectoryAction IActionFactory.NewPermanentDeleteTreeAction(IRestoreServices restoreService, IObjectCache cache)
        {
            return new PermanentDeleteTreeAction(restoreService, converter, cache);
        }

        IDirectoryAction IActionFactory.NewPermanentDeleteAction(IRestoreServices restoreService, IObjectCache cache)
        {
            return new PermanentDeleteAction(restoreService, converter, cache);
        }
    }
}
