/*
 * Adapts a search result's ResultPropertyCollection to IEnumerable<IProperty>, wrapping each entry
 * lazily as an AdsiProperty. Every enumeration walks the underlying collection again.
 */
using System.Collections;
using System.Collections.Generic;
using System.DirectoryServices;

namespace SybeTix.ArsPowerShellSnapIn.DirectoryAccess
{
	public class AdsiPropertyCollection : IEnumerable<IProperty>
	{
		private readonly ResultPropertyCollection _properties;

		public AdsiPropertyCollection(ResultPropertyCollection properties)
		{
			_properties = properties;
		}

		/// <summary>
		/// Routes through the explicit generic enumerator, so both enumeration paths yield the same
		/// wrappers.
		/// </summary>
		public IEnumerator GetEnumerator()
		{
			return ((IEnumerable<IProperty>)this).GetEnumerator();
		}

		IEnumerator<IProperty> IEnumerable<IProperty>.GetEnumerator()
		{
			foreach (DictionaryEntry entry in _properties)
			{
				var name = (string)entry.Key;
				var value = (IEnumerable)entry.Value;
				yield return new AdsiProperty(name, value);
			}
		}
	}
}
