/*
 * Exposes a SearchResult through ISearchResult: its path, single or multi-value attribute reads, a
 * property listing and enumeration as name/value pairs. Every member reads the wrapped result's
 * Properties directly, so nothing is cached.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.DirectoryServices;
using SybeTix.ArsPowerShellSnapIn.Utility;

namespace SybeTix.ArsPowerShellSnapIn.DirectoryAccess
{
	public class AdsiSearchResult : ISearchResult
	{
		private readonly SearchResult _searchResult;

		public AdsiSearchResult(SearchResult result)
		{
			// Null is rejected here so that the later members can use _searchResult without
			// checks.
			if (result == null) throw new ArgumentNullException("result");
			_searchResult = result;
		}

		public string Path { get { return _searchResult.Path; } }

		public object GetAttributeValue(string attributeName)
		{
			var values = _searchResult.Properties[attributeName];
			// Unlike GetAttributeValues, this passes the value list through ToObject, as the pair
			// enumeration does for each entry.
			return values.ToObject();
		}

		public IEnumerable GetAttributeValues(string attributeName)
		{
			return _searchResult.Properties[attributeName];
		}

		public bool Contains(string attributeName)
		{
			return _searchResult.Properties.Contains(attributeName);
		}

		/// <summary>
		/// A new AdsiPropertyCollection is built on each get. It keeps the raw value lists rather
		/// than ToObject results.
		/// </summary>
		public IEnumerable<IProperty> Properties { get { return new AdsiPropertyCollection(_searchResult.Properties); } }

		public ICollection PropertyNames { get { return _searchResult.Properties.PropertyNames; } }

		public IEnumerator GetEnumerator()
		{
			return ((IEnumerable<KeyValuePair<string, object>>)this).GetEnumerator();
		}

		IEnumerator<KeyValuePair<string, object>> IEnumerable<KeyValuePair<string, object>>.GetEnumerator()
		{
			foreach (DictionaryEntry entry in _searchResult.Properties)
			{
				var name = (string)entry.Key;
				var value = ((ICollection)entry.Value).ToObject();
				yield return new KeyValuePair<string, object>(name, value);
			}
		}
	}
}
