/*
 * Connection contract for one directory server: where it is, what kind it is and which credential
 * it uses, plus binding objects by DN, raw LDAP access, request execution and schema lookup
 * inherited from ISchemaCache. IDirectoryEx adds SetCookie beside the read-only Cookie.
 */
using System.DirectoryServices.Protocols;

namespace SybeTix.ArsPowerShellSnapIn.DirectoryAccess
{
    public interface IDirectory : ISchemaCache
    {
        string ServerName { get; }

        int ServerPort { get; }

        bool IsGlobalCatalog { get; }

        ServerType ServerType { get; }

        DirectoryCredential Credential { get; }

        IDirectoryObject BindToObject(string dn);

        IDirectoryObject FastBindToObject(string dn);

        string GetAdsPath(string distinguishedName);

        INameTranslate NameTranslate { get; }

        LdapConnection GetConnection();

        string ExecuteRequest(IRequest request);

        object Cookie { get; }
    }

    public interface IDirectoryEx : IDirectory
    {
        void SetCookie(object c);
    }
}
