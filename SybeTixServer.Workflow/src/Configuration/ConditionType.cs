/*
 * Include or exclude conditions, by query or explicitly; no member is 0.
 */
namespace SybeTixServer.Workflow.Configuration
{
    public enum ConditionType
    {
        IncludeQuery = 1,
        ExcludeQuery = 2,
        IncludeExplicitly = 3,
        ExcludeExplicitly = 4
    }
}
