/*
 * Holds the result of one name translation: the NT account name and the DN.
 */
using System.DirectoryServices;

namespace SybeTix.ArsPowerShellSnapIn.DirectoryAccess
{
    public interface INameTranslateInfo
    {
        string NTAccountName { get; }
        string DN { get; }
    }
}
