/*
 * Adds to the common properties a read-only IsPredefined flag and settable LinkDisabled and
 * LinkFlags values.
 */
using System.DirectoryServices;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Classes
{
    public interface IEdsTopClass : ICommonProperties
    {
        bool IsPredefined { get; }
        bool LinkDisabled { get; set; }
        LinkFlags LinkFlags { get; set; }
    }
}
