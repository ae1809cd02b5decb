/*
 * Names the scopes an ATLink may cover; This is 0 and each other member has a fixed explicit
 * value.
 */
using SybeTix.ArsPowerShellSnapIn.Resources;

namespace SybeTix.ArsPowerShellSnapIn.Data
{
    public enum ATLinkFlags
    {
        This,
        ThisObjectAndAllChildObjects = 2,
        ThisObjectAndImmediateChildObjects = 6,
        AllChildObjects = 10,
        ImmediateChildObjects = 12,
        Unknown = 13
    }
}
