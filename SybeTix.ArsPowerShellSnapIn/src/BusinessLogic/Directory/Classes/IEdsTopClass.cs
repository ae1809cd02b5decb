/*
 * Declares LinkFlags and an interface with settable LinkDisabled and LinkFlags and a read-only
 * IsPredefined.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.Classes
{
    public enum LinkFlags
    {
        /// <summary>
        /// 0x06 and 0x0A both contain 0x02, so HasFlag(ThisObjectAndAllChildObjects) is also true
        /// for them.
        /// </summary>
        This = 0x00,
        ThisObjectAndAllChildObjects = 0x02,
        ThisObjectAndImmediateChildObjects = 0x06,
        AllChildObjects = 0x0A,
        ImmediateChildObjects = 0x0C
    }

    public interface IEdsTopClass : ICommonProperties
    {
        bool IsPredefined { get; }
        bool LinkDisabled { get; set; }
        LinkFlags LinkFlags { get; set; }
    }
}
