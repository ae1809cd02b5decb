/*
 * Inheritance scope values, listed out of numeric order. ThisObjectOnly is 0, so it is the enum
 * default.
 */
namespace SybeTix.ArsPowerShellSnapIn.Data
{
    public enum ArsSecurityInheritance
    {
        All = 1,
        ThisObjectAndImmediateChildObjects = 3,
        ThisObjectOnly = 0,
        ChildObjects = 2,
        ImmediateChildObjectsOnly = 4
    }
}
