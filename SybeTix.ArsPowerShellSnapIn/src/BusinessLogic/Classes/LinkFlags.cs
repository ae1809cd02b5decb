/*
 * Names five link scopes with explicit, non-consecutive values; casting any other integer gives an
 * unnamed value.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Classes
{
    public enum LinkFlags
    {
        This = 0,

        ThisObjectAndAllChildObjects = 2,

        ThisObjectAndImmediateChildObjects = 6,

        AllChildObjects = 10,

        ImmediateChildObjects = 12
    }
}
