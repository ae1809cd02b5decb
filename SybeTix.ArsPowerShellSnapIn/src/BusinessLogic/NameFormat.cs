/*
 * Forms an object identity can take; Unknown is 0, so a default value means no form is known.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic
{
    public enum NameFormat
    {
        Unknown,
        ArsDirectoryObject,
        Path,
        DistinguishedName,
        PseudoDN,
        Sid,
        Guid,
        AccountName,
        UserPrincipalName,
        CanonicalName,
        Anr
    }
}
