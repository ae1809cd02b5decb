/*
 * Scope of a link relative to an object and its children. Values are set explicitly and skip
 * numbers: This is 0 and Unknown is 13.
 */
namespace SybeTix.ArsPowerShellSnapIn.Data
{
    public enum ATLinkFlags
    {
        This = 0,
        ThisObjectAndAllChildObjects = 2,
        ThisObjectAndImmediateChildObjects = 6,
        AllChildObjects = 10,
        ImmediateChildObjects = 12,
        Unknown = 13
    }
}
