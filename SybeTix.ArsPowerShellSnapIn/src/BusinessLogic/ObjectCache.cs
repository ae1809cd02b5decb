/*
 * Keeps a local view of one directory object, named by its ADS path, together with a queue of
 * changes to it. Attribute reads fill the AttributeCache lazily from the directory, and a missing
 * attribute is cached as null so it is not asked for twice. Set, add and delete calls record
 * AttributeModification entries per attribute; Save sends them all to one bound object, commits
 * with SetInfo and empties the queue. LoadAttributes rereads chosen attributes and drops their
 * pending changes, so calling it between a change and Save discards that change.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Principal;
using SybeTix.ArsPowerShellSnapIn.DirectoryAccess;
using SybeTix.ArsPowerShellSnapIn.Utility;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic
{
    public class ObjectCache : IObjectCache
    {
        readonly AdsPath _path;
        readonly IDirectory _directory;
        /// <summary>
        /// Pending changes by attribute name, kept in call order so Save can replay them; unlike
        /// the attribute cache, these keys are compared with case.
        /// </summary>
        readonly Dictionary<string, List<AttributeModification>> _modificationMap = new Dictionary<string, List<AttributeModification>>();
        readonly AttributeCache _attributeCache;

        public ObjectCache(IDirectory directory, ISearchResult searchResult)
        {
            if (directory == null)
                throw new ArgumentNullException("directory");
            if (searchResult == null)
                throw new ArgumentNullException("searchResult");

            // The cache starts with every property the search returned, so those attributes are
            // read without a new bind.
            _path = new AdsPath(searchResult.Path);
            _directory = directory;
            _attributeCache = new AttributeCache(searchResult);
        }

        public ObjectCache(IDirectory directory, string distinguishedName)
        {
            // Starts with an empty cache, so every first read of an attribute goes to the
            // directory.
            _path = new AdsPath(directory.GetAdsPath(distinguishedName));
            _directory = directory;
            _attributeCache = new AttributeCache();
        }

        public ObjectCache(IDirectory directory, Guid guid)
        {
            // The object is bound through the "<GUID=hex>" form, using the hex of the GUID's bytes
            // in the order Guid.ToByteArray gives them.
            var hex = QConvert.ToHexString(guid.ToByteArray());
            var distinguishedName = "<GUID=" + hex + ">";
            _path = new AdsPath(directory.GetAdsPath(distinguishedName));
            _directory = directory;
            _attributeCache = new AttributeCache();
        }

        public ObjectCache(IDirectory directory, SecurityIdentifier sid)
        {
            // Same approach as the GUID form, using "<SID=hex>" over the binary form of the SID.
            var arr = new byte[sid.BinaryLength];
            sid.GetBinaryForm(arr, 0);
            var hex = QConvert.ToHexString(arr);
            var distinguishedName = "<SID=" + hex + ">";
            _path = new AdsPath(directory.GetAdsPath(distinguishedName));
            _directory = directory;
            _attributeCache = new AttributeCache();
        }

        #region Implementation of IObjectCache

        public IDirectory Directory
        {
            get { return _directory; }
        }

        public AdsPath Path
        {
            get { return _path; }
        }

        public object GetAttributeValue(string attributeName)
        {
            if (!_attributeCache.Contains(attributeName))
            {
                // Only a non-AD server whose path is rootDSE gets the whole object loaded; every
                // other case reads just the one attribute.
                if (_directory.ServerType != ServerType.Ad && "rootDSE".Equals(Path.DN.ToString(), StringComparison.InvariantCultureIgnoreCase))
                {
                    //for AD LDS RootDSE the results don't match search preferences
                    return LoadAttributeValueForRootDSE(attributeName);
                }
                return LoadAttribute(attributeName);
            }
            // Cached entries include attributes found missing earlier, whose Value is computed
            // from a null value list.
            return _attributeCache[attributeName].Value;
        }

        private object LoadAttribute(string attributeName)
        {
            try
            {
                // Binds with FastBindToObject and asks GetInfo for this one attribute only, then
                // caches what it reads.
                using (var obj = _directory.FastBindToObject(Path.DN.ToString()))
                {
                    obj.GetInfo(attributeName);
                    var value = obj.GetAttributeValue(attributeName);
                    return AddAttributeToCache(attributeName, value);
                }
            }
            catch (InvalidAttributeException)
            {
                // No such attribute, so save a null value in the cache.
                _attributeCache.Add(attributeName, null);
                return null;
            }
        }

        private object AddAttributeToCache(string attributeName, object value)
        {
            // Large integers arrive as IADsLargeInteger COM objects and are stored as Int64, so
            // comparisons and callers see a plain number; Save turns a replaced long back into a
            // large integer.
            if (value is Interop.ActiveDs.IADsLargeInteger)
                value = LargeIntegerUtility.GetInt64FromIADsLargeInteger((Interop.ActiveDs.IADsLargeInteger)value);
            _attributeCache.Add(attributeName, value);
            return value;
        }

        private object LoadAttributeValueForRootDSE(string attr)
        {
            // Get the attribute from all the attributes of the object.
            LoadAllAttributesToCache();

            // An attribute still absent after the full load is not cached as null, so a later read
            // of it loads all attributes again.
            if (!_attributeCache.Contains(attr))
            {
                return null; // No such attribute or no value.
            }

            return _attributeCache[attr].Value; // The actual value
        }

        private void LoadAllAttributesToCache()
        {
            using (var obj = _directory.BindToObject(Path.DN.ToString()))
            {
                // Get attributes.
                obj.GetInfo();

                // Attributes already cached are left as they are, which keeps values changed
                // locally but not yet saved.
                foreach (string attr in obj.PropertyNames)
                {
                    // Load the current attributes value and save it to cache.
                    if (!_attributeCache.Contains(attr))
                    {
                        var directoryAttributeValue = obj.GetAttributeValue(attr);
                        AddAttributeToCache(attr, directoryAttributeValue);
                    }
                }
            }
        }

        /// <summary>
        /// Unlike GetAttributeValue, this binds with BindToObject, calls no GetInfo first and
        /// stores the value without large-integer conversion.
        /// </summary>
        public object GetPropertyValue(string propertyName)
        {
            if (!_attributeCache.Contains(propertyName))
            {
                try
                {
                    using (var obj = _directory.BindToObject(Path.DN.ToString()))
                    {
                        object value = obj.GetAttributeValue(propertyName);
                        _attributeCache.Add(propertyName, value);
                        return value;
                    }
                }
                catch (InvalidAttributeException)
                {
                    // No such attribute, so save a null value in the cache.
                    _attributeCache.Add(propertyName, null);
                }
            }
            // Reached after a null has been cached for a missing property, or when the property
            // was already cached.
            return _attributeCache[propertyName].Value;
        }

        public void SetAttributeValue(string attributeName, object newValue)
        {
            if (_attributeCache.Contains(attributeName))
            {
                // Check whether the new value equals to the current value.
                if (_attributeCache.AttributeEquals(attributeName, newValue))
                {
                    // Values are equal, so the attribute as well as its pending modifications don't change.
                    return;
                }
                // Replaces the cached attribute with a new one built from the new value rather
                // than changing it in place.
                var directoryAttribute = new DirectoryAttribute(attributeName, newValue);
                _attributeCache[attributeName] = directoryAttribute;
            }
            else
                _attributeCache.Add(attributeName, newValue);
            // A Replace supersedes every earlier pending change for this attribute, so the list is
            // reset to this single entry.
            var modification = new AttributeModification(attributeName, AttributeOperation.Replace, new[] { newValue });
            if (_modificationMap.ContainsKey(attributeName))
                _modificationMap[attributeName] = new List<AttributeModification> { modification };
            else
                _modificationMap.Add(attributeName, new List<AttributeModification> { modification });
        }

        public void AddAttributeValue(string attributeName, object newValue)
        {
            // A cached attribute gets the value appended as one element, even if it is a
            // collection; a new attribute instead goes through QConvert.ToArray.
            if (_attributeCache.Contains(attributeName))
                _attributeCache[attributeName].Add(newValue);
            else
                _attributeCache.Add(attributeName, newValue);
            // Adds queue behind earlier changes, so a Replace followed by an Add sends both.
            var modification = new AttributeModification(attributeName, AttributeOperation.Add, new[] { newValue });
            if (_modificationMap.ContainsKey(attributeName))
                _modificationMap[attributeName].Add(modification);
            else
                _modificationMap.Add(attributeName, new List<AttributeModification> { modification });
        }

        public void DeleteAttributeValue(string attributeName, object value)
        {
            // Only queues the deletion; the cached values stay as they are until the attribute is
            // reloaded.
            var modification = new AttributeModification(attributeName, AttributeOperation.Delete, new[] { value });
            if (_modificationMap.ContainsKey(attributeName))
                _modificationMap[attributeName].Add(modification);
            else
                _modificationMap.Add(attributeName, new List<AttributeModification> { modification });
        }

        /// <summary>
        /// Rereads the named attributes in one GetInfo call, swaps in any cached value that differs
        /// and drops pending changes for those attributes, so unsaved local edits to them are lost.
        /// </summary>
        public void LoadAttributes(IEnumerable<string> attributeNames)
        {
            var attrArray = attributeNames.ToArray();

            // Read the attributes from the domain.
            using (var obj = _directory.FastBindToObject(Path.DN.ToString()))
            {
                obj.GetInfo(attrArray);

                foreach (var attributeName in attributeNames)
                {
                    // Get the current value of the attribute.
                    var value = obj.GetAttributeValue(attributeName);
                    if (value is Interop.ActiveDs.IADsLargeInteger)
                        value = LargeIntegerUtility.GetInt64FromIADsLargeInteger((Interop.ActiveDs.IADsLargeInteger)value);

                    // An equal value keeps the existing cached DirectoryAttribute; only a
                    // differing one is replaced.
                    if (_attributeCache.Contains(attributeName))
                    {
                        // Check whether the attribute has been updated in the cache.
                        if (!_attributeCache.AttributeEquals(attributeName, value))
                        {
                            // Update the value in the cache.
                            var directoryAttribute = new DirectoryAttribute(attributeName, value);
                            _attributeCache[attributeName] = directoryAttribute;
                        }
                    }
                    else
                    {
                        // Add the attribute and its value to the cache.
                        _attributeCache.Add(attributeName, value);
                    }

                    // Clear pending modifications of the attribute.
                    if (_modificationMap.ContainsKey(attributeName))
                        _modificationMap.Remove(attributeName);
                }
            }
        }

        /// <summary>
        /// Commits changes to attributes of the cached object.
        /// </summary>
        public void Save()
        {
            // With nothing queued, no bind happens at all.
            if (_modificationMap.Count == 0)
                return;

            using (var obj = _directory.BindToObject(_path.DN.ToString()))
            {
                foreach (var kvp in _modificationMap)
                {
                    var attribName = kvp.Key;

                    var newValues = new List<object>();
                    var valuesToDelete = new List<object>();

                    foreach (var mod in kvp.Value)
                    {
                        // Each attribute's queued changes are replayed in order, e.g. Replace x,
                        // Add y, Delete z writes x, then adds [y] and deletes [z].
                        switch (mod.Operation)
                        {
                            case AttributeOperation.Replace:
                                var value = mod.Values[0];
                                if (value is long)
                                    value = LargeIntegerUtility.GetIADsLargeIntegerFromInt64((long)value);
                                obj.SetAttributeValue(attribName, value);
                                // Adds and deletes gathered before a Replace are dropped, because
                                // the replace already sets the full value.
                                newValues.Clear();
                                valuesToDelete.Clear();
                                break;
                            case AttributeOperation.Add:
                                newValues.AddRange(mod.Values);
                                break;
                            case AttributeOperation.Delete:
                                valuesToDelete.AddRange(mod.Values);
                                break;
                        }
                    }

                    // All gathered adds go in one call and then all deletes, however they were
                    // interleaved in the queue.
                    if (newValues.Count > 0)
                        obj.AddAttributeValues(attribName, newValues.ToArray());

                    if (valuesToDelete.Count > 0)
                        obj.DeleteAttributeValues(attribName, valuesToDelete.ToArray());
                }

                // One SetInfo commits every attribute together; if it throws, the queue is kept,
                // because Clear comes after it.
                obj.SetInfo();

                _modificationMap.Clear();
            }
        }

        public IEnumerable<IDirectoryAttribute> AttributesInCache
        {
            get
            {
            	foreach (var attribute in _attributeCache)
                {
            	    // Skips attributes whose value is null, including those cached as missing.
            	    if (attribute.Value != null)
            	        yield return attribute;
            	}
            }
        }

        public IDirectoryObject GetDirectoryObject()
        {
            // Returns a newly bound object that the caller owns and should dispose, as the methods
            // here do with using.
            return _directory.BindToObject(Path.DN.ToString());
        }

        #endregion
    }
}
