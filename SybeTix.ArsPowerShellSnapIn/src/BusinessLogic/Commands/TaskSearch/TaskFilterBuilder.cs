/*
 * Chooses the filter for a search config: a match-all EmptyTaskFilter when TaskType is null,
 * otherwise a TaskFilter over the given types.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.TaskSearch
{
	public class TaskFilterBuilder : ITaskFilterBuilder
	{
	    ITaskFilter ITaskFilterBuilder.CreateFilter(ITaskSearchConfig config)
	    {
	        if(config.TaskType == null)
	            return new EmptyTaskFilter();

	        return new TaskFilter(config.TaskType);
	    }
	}
}
