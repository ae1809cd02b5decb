/*
 * Stores an object's attribute values by name as directory attributes and enumerates them as
 * attribute objects. The backing dictionary is the one handed to the constructor.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using SybeTix.ArsPowerShellSnapIn.Utility;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic
{
	public class AttributeCache : IAttributeCache
	{
		private readonly IDictionary<string, IDirectoryAttribute> _attrCache = new Dictionary<string, IDirectoryAttribute>(StringComparer.InvariantCultureIgnoreCase);

		public AttributeCache(IDictionary<string, IDirectoryAttribute> attributes)
		{
			// The caller's dictionary replaces the initialized one. Its comparer therefore governs
			// name lookups, and the caller sees every change made here.
			_attrCache = attributes;
		}

		public bool Contains(string attributeName)
		{
			return _attrCache.ContainsKey(attributeName);
		}
		public void Add(string attributeName, object attributeValue)
		{
			// Under the IDictionary contract, Add throws if the name is already present.
			_attrCache.Add(attributeName, new DirectoryAttribute(attributeName, QConvert.ToArray(attributeValue)));
		}

		public IDirectoryAttribute this[string attributeName]
		{
			get { return _attrCache[attributeName]; }
			set { _attrCache[attributeName] = value; }
		}

		public bool AttributeEquals(string attributeName, object value)
		{
			var item = _attrCache[attributeName];
			return item.ValueEquals(value);
		}

		public IEnumerator<IDirectoryAttribute> GetEnumerator()
		{
			foreach (var item in _attrCache)
				yield return item.Value;
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}
