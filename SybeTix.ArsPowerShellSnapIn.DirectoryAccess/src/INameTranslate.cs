/*
 * Resolves a SID, or a NetBIOS domain name plus an account name, to an INameTranslateInfo.
 */
using System.Security.Principal;

namespace SybeTix.ArsPowerShellSnapIn.DirectoryAccess
{
    public interface INameTranslate
    {
        INameTranslateInfo TranslateSid(SecurityIdentifier sid);
        INameTranslateInfo TranslateNTAccount(string domainNetbiosName, string accountName);
    }
}
