/*
 * Adds settable LastName and PhoneNumber strings on top of the common property set.
 */
using System.DirectoryServices;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Classes
{
    public interface IPersonClass: ICommonProperties
    {
        string LastName { get; set; }

        string PhoneNumber { get; set; }
    }
}
