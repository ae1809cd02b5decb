/*
 * Maps a SID, or a NetBIOS domain name with an account name, to an INameTranslateInfo exposing an
 * NT account name and a DN.
 */
using System.Security.Principal;

namespace SybeTix.ArsPowerShellSnapIn.DirectoryAccess
{
    public interface INameTranslate
    {
        INameTranslateInfo TranslateSid(SecurityIdentifier sid);

        INameTranslateInfo TranslateNTAccount(string domainNetbiosName, string accountName);
    }

    public interface INameTranslateInfo
    {
        string NTAccountName { get; }

        string DN { get; }
    }
}
