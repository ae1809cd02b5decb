/*
 * Represents one directory server session. It carries the server's identity and credential and
 * binds to objects by DN. It also does schema lookups through ISchemaCache, translates names,
 * exposes a raw LdapConnection, and executes serialized IRequest objects, returning a string.
 */
using System;
using System.DirectoryServices;
using System.DirectoryServices.Protocols;

namespace SybeTix.ArsPowerShellSnapIn.DirectoryAccess
{
    public interface IDirectory: ISchemaCache
    {
    	string ServerName { get; }
    	ServerType ServerType { get; }
    	DirectoryCredential Credential { get; }
    	
    	IDirectoryObject BindToObject(string dn);
    	IDirectoryObject FastBindToObject(string dn);
        string GetAdsPath(string distinguishedName);

        INameTranslate NameTranslate { get; }

        LdapConnection GetConnection();

        String ExecuteRequest(IRequest request);

        /// <summary>
        /// There is no setter here; IDirectoryEx adds SetCookie.
        /// </summary>
        object Cookie { get; }
    }
}
