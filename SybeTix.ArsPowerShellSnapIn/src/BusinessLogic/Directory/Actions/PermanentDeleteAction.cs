/*
 * Permanently deletes objects through the restore services, starting from an object cache rather
 * than from a bound directory object. Neither action reads the controls or a reply from the
 * server. Each returns the cached object's DN with operation ID "0" and a completed status once
 * the delete calls return. The tree variant first deletes every child that GetDeletedChildren
 * reports and then deletes the object itself.
 */
using System.Collections.Generic;

using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.RestoreDeleted;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Operations;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.Actions
{
  public class PermanentDeleteAction : IDirectoryAction
  {
    private readonly IRestoreServices restoreService;
    private readonly IOperationStatusConverter converter;
    private readonly IObjectCache cache;

    public PermanentDeleteAction(IRestoreServices restoreService, IOperationStatusConverter converter, IObjectCache cache)
    {
      this.restoreService = restoreService;
      this.converter = converter;
      this.cache = cache;
    }

    public ActionResult Execute(IEnumerable<IControl> controls)
    {
      restoreService.PermanentDelete(cache);
      
      // The ID and status are fixed values and are not read back from the service.
      return new ActionResult(cache.Path.DN.ToString(), "0", OperationStatus.Completed);
    }
  }

  public class PermanentDeleteTreeAction : IDirectoryAction
  {
    private readonly IRestoreServices restoreService;
    private readonly IOperationStatusConverter converter;
    private readonly IObjectCache cache;

    public PermanentDeleteTreeAction(IRestoreServices restoreService, IOperationStatusConverter converter, IObjectCache cache)
    {
      this.restoreService = restoreService;
      this.converter = converter;
      this.cache = cache;
    }

    public ActionResult Execute(IEnumerable<IControl> controls)
    {
      // The children are gathered from the same cached object that is deleted last.
      var deletedChildren = restoreService.GetDeletedChildren(cache);

      foreach (var child in deletedChildren)
      {
        restoreService.PermanentDelete(child);
      }

      // The object itself is deleted only after each child that was listed has been deleted.
      restoreService.PermanentDelete(cache);
      
      return new ActionResult(cache.Path.DN.ToString(), "0", OperationStatus.Completed);
    }
  }
}
