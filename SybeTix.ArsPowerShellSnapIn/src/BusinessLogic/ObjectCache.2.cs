/*
 * Keeps a local copy of one directory object's attributes and queues changes to it until Save
 * writes them. Reads fill the attribute cache on demand: rootDSE is read whole or per attribute
 * depending on the server type, while other objects are read one attribute at a time. Writes
 * update the cache at once and add entries to modificationMap, while member changes and a password
 * wait in their own fields. Save binds or creates the object, applies everything in one SetInfo
 * and clears the queue.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory;
using SybeTix.ArsPowerShellSnapIn.Utility;
using SybeTix.ArsPowerShellSnapIn.DirectoryAccess;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic
{
	public class ObjectCache : IObjectCache
	{
		private IDirectory directory;
		private readonly IDirectoryExtensions directoryEx;
		private readonly AdsPath path;
		private readonly IAttributeCache attributeCache;
		/// <summary>
		/// Holds modifications per attribute name in the order they were made. Keys use the
		/// default, case-sensitive string comparer.
		/// </summary>
		private readonly Dictionary<string, List<AttributeModification>> modificationMap = new Dictionary<string, List<AttributeModification>>();
		private readonly List<string> addMemberList = new List<string>();
		private readonly List<string> removeMemberList = new List<string>();
		private string password;
		private bool create;
		private readonly string objectClass;

		public ObjectCache(IDirectory directory, IDirectoryExtensions directoryEx, AdsPath path, IAttributeCache attributeCache, bool create, string objectClass)
		{
			this.directory = directory;
			this.directoryEx = directoryEx;
			this.path = path;
			this.attributeCache = attributeCache;
			this.create = create;
			this.objectClass = objectClass;
		}

		public IDirectory Directory
		{
			get { return directory; }
		}

		public AdsPath Path
		{
			get { return path; }
		}

		public object GetAttributeValue(string attributeName)
		{
			// On a miss the value is read from the directory and cached, so later calls for the
			// same name skip the directory.
			if (!attributeCache.Contains(attributeName))
			{
				if (string.Equals("rootDSE", path.DN.ToString(), StringComparison.InvariantCultureIgnoreCase))
				{
					if (directory.ServerType == ServerType.ARS)
					{
						return LoadAttributeValueForArsRootDSE(attributeName);
					}
					return LoadAttributeValueForRootDSE(attributeName);
				}
				return LoadAttribute(attributeName);
			}
			else
			{
				return attributeCache[attributeName].Value;
			}
		}

		private object LoadAttributeValueForArsRootDSE(string attributeName)
		{
			try
			{
				using (var x = directory.FastBindToObject(Path.DN.ToString()))
				{
					x.GetInfo(attributeName);
					var value = x.GetAttributeValue(attributeName);
					return AddAttributeToCache(attributeName, value);
				}
			}
			catch (InvalidAttributeException)
			{
				// A missing attribute is cached as null, so the directory is not asked for it
				// again.
				attributeCache.Add(attributeName, null);
				return null;
			}
		}

		private object LoadAttribute(string attributeName)
		{
			var rawObject = directoryEx.GetAttributeValue(Path.DN.ToString(), attributeName);
			return AddAttributeToCache(attributeName, rawObject);
		}

		private object AddAttributeToCache(string attributeName, object value)
		{
			// Large integers are cached as Int64. UpdateAttributes turns a long back into a large
			// integer when it writes.
			if (value is global::Interop.ActiveDs.IADsLargeInteger)
				value = LargeIntegerUtility.GetInt64FromIADsLargeInteger((global::Interop.ActiveDs.IADsLargeInteger)value);
			attributeCache.Add(attributeName, value);
			return value;
		}

		private object LoadAttributeValueForRootDSE(string attr)
		{
			// Loads every property the object returns. Names already in the cache are not read
			// again, so their cached values stay.
			LoadAllAttributesToCache();
			if (!attributeCache.Contains(attr))
				return null;
			return attributeCache[attr].Value;
		}

		private void LoadAllAttributesToCache()
		{
			using(var x = directory.BindToObject(Path.DN.ToString()))
			{
				x.GetInfo();
				foreach (string an in x.PropertyNames)
				{
					if (!attributeCache.Contains(an))
					{
						var value = x.GetAttributeValue(an);
						AddAttributeToCache(an, value);
					}
				}
			}
		}

		public object GetPropertyValue(string propertyName)
		{
			// Unlike GetAttributeValue, there is no rootDSE handling and no large-integer
			// conversion. The first call returns the raw value read, and later calls return the
			// cached attribute's Value.
			if (!attributeCache.Contains(propertyName))
			{
				try
				{
					using (var x = directory.BindToObject(Path.DN.ToString()))
					{
						object value = x.GetAttributeValue(propertyName);
						attributeCache.Add(propertyName, value);
						return value;
					}
				}
				catch (InvalidAttributeException)
				{
					attributeCache.Add(propertyName, null);
				}
			}
			return attributeCache[propertyName].Value;
		}

		public void SetAttributeValue(string attributeName, object newValue)
		{
			// replace the value in the cache if it already exists
			if (InternalReplaceAttribute(attributeName, newValue) == false)
			{
				// A value equal to the cached one queues nothing and leaves earlier queued changes
				// in place.
				return;
			}

			var freshMod = new AttributeModification(attributeName, AttributeOperation.Replace, new[] { newValue });
			// otherwise overwrite a previous modification
			if (modificationMap.ContainsKey(attributeName))
			{
				// Any queued Add or Delete for this attribute is dropped. For example, after
				// AddAttributeValue("x", 1) then SetAttributeValue("x", 2), the list holds only
				// Replace 2.
				modificationMap[attributeName] = new List<AttributeModification> { freshMod };
			}
			else
			{
				modificationMap.Add(attributeName, new List<AttributeModification> { freshMod });
			}
		}

		/// <summary>
		/// Returns false only when the attribute is cached with an equal value; otherwise it
		/// updates the cache and returns true. Save also uses it to store values in the cache
		/// without queuing a change.
		/// </summary>
		private bool InternalReplaceAttribute(string attributeName, object newValue)
		{
			// replace the value in the cache if it already exists
			if (attributeCache.Contains(attributeName))
			{
				if (attributeCache.AttributeEquals(attributeName, newValue))
					return false;
				var value = new DirectoryAttribute(attributeName, newValue);
				attributeCache[attributeName] = value;
			}
			else
				attributeCache.Add(attributeName, newValue);

			return true;
		}

		public void AddAttributeValue(string attributeName, object newValue)
		{
			// add the value to the cache if the attribute exists there
			if (attributeCache.Contains(attributeName))
			{
				// Appends without checking for duplicates, and each call queues its own Add.
				attributeCache[attributeName].Add(newValue);
			}
			else
			{
				attributeCache.Add(attributeName, newValue);
			}

			var atomicMod = new AttributeModification(attributeName, AttributeOperation.Add, new[] { newValue });
			// if there's an entry for the attribute, add the new modification
			if (modificationMap.ContainsKey(attributeName))
			{
				modificationMap[attributeName].Add(atomicMod);
			}
			else
			{
				modificationMap.Add(attributeName, new List<AttributeModification> { atomicMod });
			}
		}

		public void SetPassword(string pwd)
		{
			password = pwd;
		}

		public void DeleteAttributeValue(string attributeName, object value)
		{
			// Only queues the Delete. The cached value is left as is, so reads still return it
			// until LoadAttributes reloads the attribute.
			var mod = new AttributeModification(attributeName, AttributeOperation.Delete, new[] { value });
			if (modificationMap.ContainsKey(attributeName))
				modificationMap[attributeName].Add(mod);
			else
				modificationMap.Add(attributeName, new List<AttributeModification> { mod });
		}

		void IObjectCache.AddMember(string adsPath)
		{
			addMemberList.Add(adsPath);
		}

		void IObjectCache.RemoveMember(string adsPath)
		{
			removeMemberList.Add(adsPath);
		}

		/// <summary>
		/// Reads the named attributes in one GetInfo and brings the cache in line with the
		/// directory. It also drops any queued changes for those names, so Save no longer writes
		/// them.
		/// </summary>
		public void LoadAttributes(IEnumerable<string> attributeNames)
		{
			var attributeArray = attributeNames.ToArray();
			using (var x = directory.FastBindToObject(Path.DN.ToString()))
			{
				x.GetInfo(attributeArray);
				foreach (var attributeName in attributeNames)
				{
					// An attribute without a value is not in the property cache, and reading it there throws.
					var value = x.Contains(attributeName) ? x.GetAttributeValue(attributeName) : null;
					// Large integers are cached as Int64, as in AddAttributeToCache, so they compare
					// with the cached value and replace it in the same form.
					if (value is global::Interop.ActiveDs.IADsLargeInteger)
						value = LargeIntegerUtility.GetInt64FromIADsLargeInteger((global::Interop.ActiveDs.IADsLargeInteger)value);
					if (attributeCache.Contains(attributeName))
					{
						if (!attributeCache.AttributeEquals(attributeName, value))
						{
							var directoryAttribute = new DirectoryAttribute(attributeName, value);
							attributeCache[attributeName] = directoryAttribute;
						}
					}
					else
					{
						AddAttributeToCache(attributeName, value);
					}
					if (modificationMap.ContainsKey(attributeName))
					{
						modificationMap.Remove(attributeName);
					}
				}
			}
		}

		/// <summary>
		/// In create mode, the parent is bound from the DN's parent part and a child of objectClass
		/// is added under the RDN. The parent is disposed, and the returned object belongs to the
		/// caller.
		/// </summary>
		private IDirectoryObject GetTargetObject()
		{
			if (!create)
			{
				return directory.BindToObject(path.DN.ToString());
			}
			else
			{
				using (var parent = directory.BindToObject(path.DN.ParentDN))
				{
					return parent.AddChildObject(path.DN.RDN, objectClass);
				}
			}
		}

		private void InternalSetPassword(IDirectoryObject dirObject)
		{
			if (password != null)
			{
				// Clear-text encoding and the server port are set before the password is sent.
				// Clearing the field afterwards keeps a later Save from sending it again.
				dirObject.Options.PasswordEncoding = System.DirectoryServices.PasswordEncodingMethod.PasswordEncodingClear;
				dirObject.Options.PasswordPort = directory.ServerPort;
				dirObject.SetPassword(password);
				password = null;
			}
		}

		public void Save()
		{
			Save(Enumerable.Empty<IControl>());
		}

		private bool WasModified()
		{
			// Creating alone counts as a change, so a new object is written even with no
			// attributes queued.
			return modificationMap.Count > 0 || create || password != null || addMemberList.Count > 0 || removeMemberList.Count > 0;
		}

		public void Save(IEnumerable<IControl> controls)
		{
			if (!WasModified())
				return;

			using (var dirObject = GetTargetObject())
			{
				InternalSetPassword(dirObject);
				UpdateAttributes(dirObject);

				// The fixed AllowApproval control is set first, and the caller's controls are set
				// after it.
				dirObject.SetControl("AllowApproval", "Confirm");
				foreach (var control in controls)
				{
					dirObject.SetControl(control.Name, control.Value);
				}

				UpdateMembership(dirObject);

				dirObject.SetInfo();
				// State is reset only after SetInfo returns. If SetInfo throws, queued attributes
				// and create stay, but the password and member lists were already cleared by the
				// steps above.
				modificationMap.Clear();
				// Later saves bind the existing object instead of creating it again.
				create = false;

				var operationId = dirObject.GetControl("OperationID");
				var operationStatus = dirObject.GetControl("OperationStatus");

				// The operation ID and status from the controls go into the cache without queuing
				// a change, so reading them needs no directory round trip.
				InternalReplaceAttribute("psvaOperationID", operationId);
				InternalReplaceAttribute("psvaOperationStatus", operationStatus);
				
			}
		}

		private void UpdateMembership(IDirectoryObject dirObject)
		{
			var addMembers = addMemberList.ToArray();
			var removeMembers = removeMemberList.ToArray();
			// The lists are copied and cleared before the calls, so queued members are not kept if
			// a call throws.
			addMemberList.Clear();
			removeMemberList.Clear();

			if (addMembers.Any())
				dirObject.AddMember(addMembers);
			if (removeMembers.Any())
				dirObject.RemoveMember(removeMembers);
		}

		private void UpdateAttributes(IDirectoryObject dirObject)
		{
			// Worked order: [Add a, Replace b, Add c, Delete d] calls SetAttributeValue(b), then
			// AddAttributeValues([c]) and DeleteAttributeValues([d]). Adds are always sent before
			// deletes, whatever the queue order.
			foreach (var entry in modificationMap)
			{
				var attributeName = entry.Key;
				var addList = new List<object>();
				var deleteList = new List<object>();
				foreach (var directoryAttributeModification in entry.Value)
				{
					switch (directoryAttributeModification.Operation)
					{
						case AttributeOperation.Replace:
							var val = directoryAttributeModification.Values[0];
							var sval = val as string;
							if (val == null || sval == "")
							{
								if (!create) // do not clear attribute in CreateDsObject mode
									dirObject.ClearAttributeValue(attributeName);
							}
							else
							{
								if (val is long)
								{
									// Reverses the Int64 conversion done by AddAttributeToCache,
									// so a long is written as a large integer.
									val = LargeIntegerUtility.GetIADsLargeIntegerFromInt64((long)val);
								}
								dirObject.SetAttributeValue(attributeName, val);
							}

							// Adds and deletes queued before the Replace are discarded; only those
							// after it are sent.
							addList.Clear();
							deleteList.Clear();
							break;
						case AttributeOperation.Add:
							addList.AddRange(directoryAttributeModification.Values);

							break;
						case AttributeOperation.Delete:
							deleteList.AddRange(directoryAttributeModification.Values);
							break;
					}
				}

				if (addList.Count > 0)
				{
					dirObject.AddAttributeValues(attributeName, addList.ToArray());
				}

				if (deleteList.Count > 0)
				{
					dirObject.DeleteAttributeValues(attributeName, deleteList.ToArray());
				}
			}
		}

		public IEnumerable<IDirectoryAttribute> AttributesInCache
		{
			// Returns the live cache, so callers see later loads and changes through it.
			get { return attributeCache; }
		}

		public IDirectoryObject GetDirectoryObject()
		{
			// Binds anew on each call; the caller owns and disposes the returned object.
			return directory.BindToObject(path.DN.ToString());
		}
	}
}
