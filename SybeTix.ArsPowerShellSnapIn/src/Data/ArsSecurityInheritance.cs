/*
 * Names inheritance scopes for security entries; members are listed out of numeric order, with
 * ThisObjectOnly as 0.
 */
using SybeTix.ArsPowerShellSnapIn.Resources;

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
