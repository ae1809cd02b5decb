/*
 * Keeps one XmlSerializer per registered type and picks it either by CLR type, for serializing and
 * typed reads, or by the qualified name of a document's root element, for reads where the type is
 * not known. RegisterType writes the master table under a lock and drops both lookup indexes. The
 * next lookup rebuilds the index it needs from the master table under that same lock, and later
 * lookups read the stored index without locking. Only types that carry an XmlRoot attribute can be
 * found by element name.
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
        private class Entry
        {
            public readonly Type Type;
            public readonly XmlQualifiedName XmlName;
            public readonly XmlSerializer Serializer;

            /// <summary>
            /// The serializer is built once per registration rather than once per call. The XML
            /// name comes from XmlRoot and falls back to the type name when ElementName is empty;
            /// it stays null when the attribute is absent.
            /// </summary>
            public Entry(Type type)
            {
                this.Type = type;
                this.Serializer = new XmlSerializer(type);

                XmlRootAttribute attr = (XmlRootAttribute)Attribute.GetCustomAttribute(type, typeof(XmlRootAttribute));
                if (attr != null)
                    this.XmlName = new XmlQualifiedName(string.IsNullOrEmpty(attr.ElementName) ? type.Name : attr.ElementName, attr.Namespace);
            }
        }

        /// <summary>
        /// Master table, and also the lock object for every change and every index rebuild.
        /// </summary>
        private readonly Dictionary<Type, Entry> _entries = new Dictionary<Type, Entry>();
        /// <summary>
        /// Index by root element name, built on demand; null means it must be rebuilt before use.
        /// </summary>
        private Dictionary<XmlQualifiedName, Entry> _entriesByName;
        private Dictionary<Type, Entry> _entriesByType;
        private readonly XmlWriterSettings _writerSettings;

        public XmlObjectSerializer()
        {
            _writerSettings = new XmlWriterSettings();
            _writerSettings.Indent = true;
        }

        /// <summary>
        /// Registering a type again replaces its entry. Both indexes are then dropped so that the
        /// next lookup includes the new entry.
        /// </summary>
        public void RegisterType(Type type)
        {
            lock (_entries)
            {
                _entries[type] = new Entry(type);
            }
            _entriesByName = null;
            _entriesByType = null;
        }

        public bool CanDeserializeDocument(XmlDocument document)
        {
            if (document == null)
                return false;
            else
                return CanDeserializeElement(document.DocumentElement);
        }

        public bool CanDeserializeElement(XmlElement element)
        {
            if (element == null)
                return false;
            else
                return CanDeserializeElement(new XmlQualifiedName(element.LocalName, element.NamespaceURI));
        }

        public bool CanDeserializeElement(XmlQualifiedName xmlName)
        {
            return (GetEntryByXmlName(xmlName) != null);
        }

        public bool CanSerializeObject(object o)
        {
            return CanSerializeType(o.GetType());
        }

        public bool CanSerializeType(Type type)
        {
            return (GetEntryByType(type) != null);
        }

        private Entry GetEntryByXmlName(XmlQualifiedName xmlName)
        {
            // The field is read once into a local, so a RegisterType that nulls it cannot swap the
            // index in the middle of this lookup. If two types share a root name and namespace,
            // Add throws ArgumentException while the index is built. An unknown name returns null.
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

            Entry result;
            entriesByName.TryGetValue(xmlName, out result);
            return result;
        }

        private Entry GetEntryByType(Type type)
        {
            Dictionary<Type, Entry> entriesByType = _entriesByType;
            if (entriesByType == null)
            {
                lock (_entries)
                {
                    // A copy of the master table, so later reads of it need no lock.
                    entriesByType = new Dictionary<Type, Entry>(_entries);
                    _entriesByType = entriesByType;
                }
            }

            Entry result;
            entriesByType.TryGetValue(type, out result);
            return result;
        }

        /// <summary>
        /// The writer is disposed before the builder is read, which flushes any buffered output;
        /// Indent puts each element on its own line.
        /// </summary>
        public string Serialize(object o)
        {
            StringBuilder sb = new StringBuilder();
            using (XmlWriter wr = XmlWriter.Create(sb, _writerSettings))
            {
                Serialize(o, wr);
            }
            return sb.ToString();
        }

        public void Serialize(object o, XmlWriter writer)
        {
            // The lookup uses the exact runtime type, so an instance of an unregistered subclass
            // of a registered type is rejected with InvalidOperationException.
            Entry entry = GetEntryByType(o.GetType());
            if (entry == null)
            {
                throw new InvalidOperationException();
            }

            entry.Serializer.Serialize(writer, o);
        }

        public object Deserialize(string xml)
        {
            using (XmlReader reader = XmlReader.Create(new StringReader(xml)))
            {
                return this.Deserialize(reader);
            }
        }

        /// <summary>
        /// MoveToContent skips the declaration, comments and whitespace to reach the root. The
        /// root's local name and namespace URI must match a registered XmlRoot exactly, and the
        /// reader, still positioned on that element, is handed to the chosen serializer.
        /// </summary>
        public object Deserialize(XmlReader reader)
        {
            if (reader.MoveToContent() != XmlNodeType.Element)
                throw new InvalidOperationException();

            XmlQualifiedName xmlName = new XmlQualifiedName(reader.LocalName, reader.NamespaceURI);

            Entry entry = GetEntryByXmlName(xmlName);
            if (entry == null)
                throw new InvalidOperationException();

            return entry.Serializer.Deserialize(reader);
        }

        public object Deserialize(Type type, string xml)
        {
            using (XmlReader reader = XmlReader.Create(new StringReader(xml)))
            {
                return this.Deserialize(type, reader);
            }
        }

        /// <summary>
        /// No name check is made here; the serializer for the given type throws
        /// InvalidOperationException itself if the root element does not match its mapping.
        /// </summary>
        public object Deserialize(Type type, XmlReader reader)
        {
            Entry entry = GetEntryByType(type);
            if (entry == null)
                throw new InvalidOperationException();

            return entry.Serializer.Deserialize(reader);
        }
    }
}
