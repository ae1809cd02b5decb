/*
 * One method for each identity form, each taking that form as a string and returning a string;
 * LookupUnknown also takes an object class.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic
{
    public interface ILookup
    {
        string LookupDN(string distinguishedName);
        string LookupDeletedDN(string distinguishedName);
        string LookupCanonicalName(string canonicalName);
        string LookupAccountName(string accountName);
        string LookupUserPrincipalName(string userPrincipalName);
        string LookupGuid(string guid);
        string LookupSid(string sid);
        string LookupUnknown(string identity, string objectClass);
    }
}
