/*
 * Exposes the common properties of a directory object, reading each from its object cache on every
 * access and storing nothing beyond the cache and reader. The class checks come in two kinds.
 * Loose checks match any value in the objectClass hierarchy. Strict checks match only the most
 * specific class, taken as the last value.
 */
using System;
using System.Linq;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services;
using SybeTix.ArsPowerShellSnapIn.Utility;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.Classes
{
	public class CommonProperties : ICommonProperties
	{
		#region ICommonProperties Members

		public string DN
		{
			get { return Cache.Path.DN.ToString(); }
		}

		public string ObjectClass
		{
			get
			{
				var value = Cache.GetAttributeValue("objectClass");

				// A multi-valued objectClass returns its last entry; for example, {top, group}
				// gives group. A single value is returned as is.
				var array = value as object[];
				if (array != null)
					return (string) array[array.Length - 1];
				else
					return (string) value;
			}
		}

		public string[] ObjectClassHierarchy
		{
			get
			{
				var value = Cache.GetAttributeValue("objectClass");
				return QConvert.ToStringArray(value);
			}
		}

		public Guid Guid
		{
			get
			{
				// A missing or non-byte value gives Guid.Empty instead of throwing.
				var bytes = Cache.GetAttributeValue("objectGUID") as byte[];
				return bytes == null ? Guid.Empty : new Guid(bytes);
			}
		}

		public bool CheckObjectClass(string objectClass)
		{
			return ObjectClassHierarchy.Any(
				x =>
				string.Equals(x, objectClass, StringComparison.InvariantCultureIgnoreCase)
				);
		}

		public bool CheckObjectClass(string[] objectClass)
		{
			return objectClass.Any(
				src =>
				ObjectClassHierarchy.Any(
					target =>
					string.Equals(
						src,
						target,
						StringComparison.InvariantCultureIgnoreCase)
					)
				);
		}

		public bool StrictCheckObjectClass(string objectClass)
		{
			return string.Equals(
				objectClass,
				ObjectClass,
				StringComparison.InvariantCultureIgnoreCase
				);
		}

		/// <summary>
		/// Returns true if any listed name equals the most specific class. For example, with
		/// hierarchy {top, group}, {top} is false here but true for CheckObjectClass. An empty
		/// array gives false.
		/// </summary>
		public bool StrictCheckObjectClass(string[] objectClass)
		{
			return objectClass.Any(
				x =>
				string.Equals(
					x,
					ObjectClass,
					StringComparison.InvariantCultureIgnoreCase)
				);
		}
		#endregion

		#region Construction
		public CommonProperties(IObjectCache cache, IMultiValueAttributeReader reader)
		{
			_cache = cache;
			_reader = reader;
		}
		#endregion

		protected IObjectCache Cache
		{
			get { return _cache; }
		}

		protected IMultiValueAttributeReader Reader
		{
			get { return _reader; }
		}

		#region Data
		private readonly IObjectCache _cache;
		private readonly IMultiValueAttributeReader _reader;
		#endregion
	}
}
