/*
 * A local copy of one directory object whose changes are queued on it and written by Save.
 * RemoveGroupMemberCmdlet2 follows this order: build the cache from a DN, delete values or
 * members, then call Save once with controls.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic
{
    using System.Collections.Generic;
    using DirectoryAccess;
    using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory;
    using Utility;

    public interface IObjectCache
    {
        IDirectory Directory { get; }
        AdsPath Path { get; }
        object GetAttributeValue(string attributeName);
        object GetPropertyValue(string propertyName);

        void SetAttributeValue(string attributeName, object newValue);
        void AddAttributeValue(string attributeName, object newValue);
        void SetPassword(string password);
        void DeleteAttributeValue(string attributeName, object value);
        void AddMember(string adsPath);
        void RemoveMember(string adsPath);

        /// <summary>
        /// Names the attributes to fetch, so that later reads can come from AttributesInCache.
        /// </summary>
        void LoadAttributes(IEnumerable<string> attributeNames);
        void Save();
        void Save(IEnumerable<IControl> controls);
        IEnumerable<IDirectoryAttribute> AttributesInCache { get; }
        IDirectoryObject GetDirectoryObject();
    }
}
