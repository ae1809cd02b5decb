/*
 * Builds an ITaskFilter from an ITaskSearchConfig, the object that holds the search criteria.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.TaskSearch
{
    public interface ITaskFilterBuilder
    {
        ITaskFilter CreateFilter(ITaskSearchConfig config);
    }
}
