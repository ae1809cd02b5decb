/*
 * Contract for one bound directory entry and the reads, writes and structural changes made on it.
 * GetInfo loads all attributes or only the named ones, the SetAttributeValue, Add, Delete and
 * Clear calls change values, and SetInfo takes no arguments. AddChildObject, Move and Rename each
 * return an IDirectoryObject, and because the interface is IDisposable, each of those is one more
 * object to dispose.
 */
using System;
using System.Collections.Generic;
using System.DirectoryServices;

namespace SybeTix.ArsPowerShellSnapIn.DirectoryAccess
{
    public interface IDirectoryObject : IDisposable
    {
        void GetInfo();

        void GetInfo(string attributeName);

        void GetInfo(string[] attributeNames);

        void SetInfo();

        void SetAttributeValue(string attribute, object value);

        void AddAttributeValues(string attribute, object[] values);

        void DeleteAttributeValues(string attribute, object[] values);

        void ClearAttributeValue(string attribute);

        void AddMember(string[] adsPath);

        void RemoveMember(string[] adsPath);

        IDirectoryObject AddChildObject(string rdn, string schemaClassName);

        IDirectoryObject Move(string sourcePath);

        IDirectoryObject Rename(string sourcePath, string newRDN);

        void DeleteObject();

        void DeleteChild(IDirectoryObject childObject);

        void SetPassword(string password);

        IDirectorySearcher GetSearcher();

        DirectoryEntry DirectoryEntry { get; }

        IObjectOptions Options { get; }

        void SetControl(string name, string value);

        string GetControl(string name);

        string Path { get; }

        object GetAttributeValue(string attributeName);

        bool Contains(string attributeName);

        IEnumerable<string> PropertyNames { get; }
    }
}
