/*
 * Extension helpers over UnifiedProperty: Clone copies a property with its values, and the typed
 * getters read the last value with a fallback default. Each getter returns the type's default, or
 * null, when the property is null, its declared type differs or it has no values. Otherwise it
 * casts the last value, which throws InvalidCastException if the stored object is not of that
 * exact type.
 */
using System;

namespace SybeTixServer.Extensions
{
	public static class UnifiedPropertyHelper
	{
		public static UnifiedProperty Clone(this UnifiedProperty property)
		{
			// The source must not be null; the copy keeps the same name and type and starts with
			// no values.
			UnifiedProperty pu = new UnifiedProperty(property.Name, property.Type);
			switch (property.Type)
			{
			case UnifiedPropertyType.Binary:
				foreach (var v in property.Values)
				{
					if (v != null)
					{
						// Binary values get fresh byte arrays, so changing the clone's bytes
						// leaves the source untouched; null entries stay null.
						var source = (byte[])v;
						var target = new byte[source.Length];
						Array.Copy(source, target, source.Length);
						pu.Values.Add(target);
					}
					else
					{
						pu.Values.Add(v);
					}
				}
				break;
			case UnifiedPropertyType.String:
			case UnifiedPropertyType.Boolean:
			case UnifiedPropertyType.Integer:
			case UnifiedPropertyType.LargeInteger:
			case UnifiedPropertyType.DateTime:
			case UnifiedPropertyType.Unspecified:
			default:
				// Values of every other type are added to the new list as the same objects.
				foreach (object v in property.Values)
				{
					pu.Values.Add(v);
				}
				break;
			}

			return pu;
		}

		public static DateTime GetDateTimeValue(this UnifiedProperty property)
		{
			if (property == null) return DateTime.MinValue;
			if (property.Type != UnifiedPropertyType.DateTime) return DateTime.MinValue;
			if (property.Count == 0) return DateTime.MinValue;
			return (DateTime)property.Value;
		}

		public static int GetIntegerValue(this UnifiedProperty property)
		{
			if (property == null) return 0;
			if (property.Type != UnifiedPropertyType.Integer) return 0;
			if (property.Count == 0) return 0;
			return (int)property.Value;
		}

		public static long GetLargeIntegerValue(this UnifiedProperty property)
		{
			if (property == null) return 0;
			if (property.Type != UnifiedPropertyType.LargeInteger) return 0;
			if (property.Count == 0) return 0;
			return (long)property.Value;
		}

		public static bool GetBooleanValue(this UnifiedProperty property)
		{
			if (property == null) return false;
			if (property.Type != UnifiedPropertyType.Boolean) return false;
			if (property.Count == 0) return false;
			return (bool)property.Value;
		}

		public static string GetStringValue(this UnifiedProperty property)
		{
			if (property == null) return null;
			if (property.Type != UnifiedPropertyType.String) return null;
			if (property.Count == 0) return null;
			return (string)property.Value;
		}

		public static byte[] GetBinaryValue(this UnifiedProperty property)
		{
			if (property == null) return null;
			if (property.Type != UnifiedPropertyType.Binary) return null;
			if (property.Count == 0) return null;
			return (byte[])property.Value;
		}
	}
}
