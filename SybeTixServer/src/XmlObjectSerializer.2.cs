/*
 * Maps registered types to XmlSerializer instances, so objects are written by their runtime type
 * and read back by the qualified name of their root element. RegisterType stores an Entry in
 * _entries under a lock and discards both lookup caches, and each lookup rebuilds its cache from
 * _entries on first use after that. Output is indented and capped at MaxDocumentLength characters,
 * and string input is parsed with DTDs prohibited and no resolver.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace SybeTixServer
{
	public class XmlObjectSerializer
	{
		public static int MaxDocumentLength { get; set; }

		static XmlObjectSerializer()
		{
			// The default of int.MaxValue leaves the StringBuilder in Serialize effectively
			// unbounded.
			MaxDocumentLength = int.MaxValue;
		}

		#region Constructor
		public XmlObjectSerializer()
		{
			_writerSettings = new XmlWriterSettings();
			_writerSettings.Indent = true;
		}
		#endregion

		#region RegisterType
		public void RegisterType(Type type)
		{
			lock (_entries)
			{
				// Registering the same type again replaces its Entry and builds a fresh
				// XmlSerializer.
				_entries[type] = new Entry(type);
			}

			// Cached lookup structures (if any) are obsolete now.
			_entriesByName = null;
			_entriesByType = null;
		}
		#endregion

		#region CanDeserialize / CanSerialize
		public bool CanDeserializeDocument(XmlDocument document)
		{
			if (document == null)
				return false;
			return CanDeserializeElement(document.DocumentElement);
		}

		public bool CanDeserializeElement(XmlElement element)
		{
			if (element == null)
				return false;
			return CanDeserializeElement(new XmlQualifiedName(element.LocalName, element.NamespaceURI));
		}

		public bool CanDeserializeElement(XmlQualifiedName xmlName)
		{
			return GetEntryByXmlName(xmlName) != null;
		}

		public bool CanSerializeObject(object o)
		{
			return CanSerializeType(o.GetType());
		}

		public bool CanSerializeType(Type type)
		{
			return GetEntryByType(type) != null;
		}
		#endregion

		#region GetEntryByXmlName / GetEntryByType
		private Entry GetEntryByXmlName(XmlQualifiedName xmlName)
		{
			// The cache is read once into a local, so a concurrent reset to null by RegisterType
			// cannot affect this lookup. Types without an XmlRoot attribute have no XmlName and
			// are never found here, and two types with the same qualified name make Add throw
			// while the map is built.
			Dictionary<XmlQualifiedName, Entry> entriesByName = _entriesByName;

			if (entriesByName == null)
			{
				lock (_entries)
				{
					entriesByName = new Dictionary<XmlQualifiedName, Entry>();
					foreach (Entry entry in _entries.Values)
					{
						if (entry.XmlName != null)
							entriesByName.Add(entry.XmlName, entry);
					}
					_entriesByName = entriesByName;

				}
			}

			Entry e;
			entriesByName.TryGetValue(xmlName, out e);
			return e;
		}

		/// <summary>
		/// Copies _entries under the lock, so later registrations never change a map already in
		/// use.
		/// </summary>
		private Entry GetEntryByType(Type type)
		{
			Dictionary<Type, Entry> entriesByType = _entriesByType;
			if (entriesByType == null)
			{
				lock (_entries)
				{
					entriesByType = new Dictionary<Type,Entry>(_entries);
					_entriesByType = entriesByType;
				}
			}
			Entry e;
			entriesByType.TryGetValue(type, out e);
			return e;
		}
		#endregion

		#region Serialize
		public string Serialize(object o)
		{
			// Capacity starts at zero, and growing past MaxDocumentLength characters makes the
			// StringBuilder throw ArgumentOutOfRangeException.
			StringBuilder builder = new StringBuilder(0, MaxDocumentLength);
			using (XmlWriter writer = XmlWriter.Create(builder, _writerSettings))
			{
				Serialize(o, writer);
			}
			return builder.ToString();
		}

		public void Serialize(object o, XmlWriter writer)
		{
			// Only the exact runtime type is looked up, so an unregistered subclass of a
			// registered type throws InvalidOperationException.
			Entry entry = GetEntryByType(o.GetType());
			if (entry == null)
				throw new InvalidOperationException();
			entry.Serializer.Serialize(writer, o);
		}
		#endregion

		#region Deserialize
		public object Deserialize(string xml)
		{
			using (XmlTextReader reader = new XmlTextReader(new StringReader(xml)))
			{
				// Prohibiting DTDs and clearing the resolver stops the reader from processing
				// document type declarations or fetching external resources.
				reader.DtdProcessing = DtdProcessing.Prohibit;
				reader.XmlResolver = null;
				return Deserialize(reader);
			}
		}

		public object Deserialize(System.Xml.XmlReader reader)
		{
			// MoveToContent skips the declaration, whitespace and comments, so the root element's
			// local name and namespace select the serializer.
			if (reader.MoveToContent() != XmlNodeType.Element)
				throw new InvalidOperationException();

			XmlQualifiedName xmlName = new XmlQualifiedName(reader.LocalName, reader.NamespaceURI);
			Entry entry = GetEntryByXmlName(xmlName);
			if (entry == null)
				throw new InvalidOperationException();

			return entry.Serializer.Deserialize(reader);
		}
		#endregion

		#region Deserialize(Type type, ...)
		public object Deserialize(Type type, string xml)
		{
			using (XmlTextReader reader = new XmlTextReader(new StringReader(xml)))
			{
				reader.DtdProcessing = DtdProcessing.Prohibit;
				reader.XmlResolver = null;
				return Deserialize(type, reader);
			}
		}
		/// <summary>
		/// The serializer is chosen by the given type rather than the root element, so the element
		/// must still match what that type's XmlSerializer expects.
		/// </summary>
		public object Deserialize(Type type, System.Xml.XmlReader reader)
		{
			Entry entry = GetEntryByType(type);
			if (entry == null)
				throw new InvalidOperationException();
			return entry.Serializer.Deserialize(reader);
		}
		#endregion

		#region Entry
		private class Entry
		{
			public readonly Type Type;
			public readonly XmlQualifiedName XmlName;
			public readonly XmlSerializer Serializer;

			public Entry(Type type)
			{
				Type = type;
				Serializer = new XmlSerializer(type);

				XmlRootAttribute root =
					(XmlRootAttribute)Attribute.GetCustomAttribute(type, typeof(XmlRootAttribute));
				if (root != null)
				{
					// An XmlRoot without ElementName falls back to the type name; for example,
					// XmlRenameObjectRequest registers as RenameRequest in its declared namespace.
					XmlName = new XmlQualifiedName(string.IsNullOrEmpty(root.ElementName) ? type.Name : root.ElementName, root.Namespace);
				}
			}
		}
		#endregion

		#region Fields
		private readonly Dictionary<Type, Entry> _entries = new Dictionary<Type, Entry>();
		private Dictionary<XmlQualifiedName, Entry> _entriesByName;
		private Dictionary<Type, Entry> _entriesByType;
		private XmlWriterSettings _writerSettings;
		#endregion
	}
}
