/*
 * Exposes a single read-only Info string and, unlike the other class contracts here, does not
 * extend ICommonProperties.
 */
using System.DirectoryServices;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Classes
{
    public interface IMailRecipientClass
    {
        string Info { get; }


    }
}
