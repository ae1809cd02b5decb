/*
 * Wraps one directory object so callers can read and change its attributes, members, children and
 * password. It also exposes the object's DirectoryEntry, path and options, and hands out a
 * searcher.
 */
using System;
using System.Collections.Generic;
using System.DirectoryServices;

namespace SybeTix.ArsPowerShellSnapIn.DirectoryAccess
{
    public interface IDirectoryObject: IDisposable
    {
        void GetInfo();
        void GetInfo(string attributeName);
        void GetInfo(string[] attributeNames);
        void SetInfo();
        void SetAttributeValue(string attribute, object value);
		void AddAttributeValues(string attribute, object[] values);
        void DeleteAttributeValues(string attribute, object[] values);
		/// <summary>
		/// Takes an ADS path rather than a DN; IDirectory.GetAdsPath builds one from a DN.
		/// </summary>
		void AddMember(string adsPath);
		void RemoveMember(string adsPath);
        /// <summary>
        /// rdn is the child's relative name, for example OU=Sales, and schemaClassName is the class
        /// to create; the new child is returned.
        /// </summary>
        IDirectoryObject AddChildObject(string rdn, string schemaClassName);
		void SetPassword(string password);

		IDirectorySearcher GetSearcher();
        
        DirectoryEntry DirectoryEntry { get; }
        IObjectOptions Options { get; }
        string Path { get; }

        object GetAttributeValue(string attributeName);

        bool Contains(string attributeName);

        IEnumerable<string> PropertyNames { get; }
    }
}
