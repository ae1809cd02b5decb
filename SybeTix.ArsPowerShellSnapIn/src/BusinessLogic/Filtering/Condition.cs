/*
 * Gives the entry point for building conditions: Attribute(name) starts a fluent chain, and Empty
 * is the shared marker that means no condition.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Filtering
{
    public static class Condition
    {
        static readonly ICondition _empty = ConditionFactory.Empty;

        public static ISetCondition Attribute(string attributeName)
        {
            return new PartialCondition(attributeName);
        }

        public static ICondition Empty { get { return _empty; } }
    }
}
