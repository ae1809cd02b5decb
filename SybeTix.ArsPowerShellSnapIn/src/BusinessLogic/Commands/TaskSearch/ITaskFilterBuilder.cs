/*
 * Builds an ITaskFilter from task search criteria.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.TaskSearch
{
    public interface ITaskFilterBuilder
    {
        ITaskFilter CreateFilter(ITaskSearchConfig config);
    }
}
