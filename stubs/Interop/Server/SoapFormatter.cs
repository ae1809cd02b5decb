// Stand-in for System.Runtime.Serialization.Formatters.Soap.SoapFormatter (.NET Framework only), as ArsExceptionSerializer uses it: an exception graph to XML and back.
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Xml;

namespace System.Runtime.Serialization.Formatters.Soap
{
    /// <summary>
    /// Writes an ISerializable object (an exception, its inner exceptions, its Data dictionary) as XML: each object is an
    /// element naming its type and assembly, with one member element per SerializationInfo value. Reading binds every type
    /// named through the Binder (when set), fills a SerializationInfo and calls the type's serialization constructor.
    /// </summary>
    public sealed class SoapFormatter : IFormatter
    {
        private const string NamespaceUri = "urn:soap-formatter-stand-in";

        public SoapFormatter(ISurrogateSelector selector, StreamingContext context)
        {
            SurrogateSelector = selector;
            Context = context;
        }

        public SerializationBinder Binder { get; set; }

        public StreamingContext Context { get; set; }

        public ISurrogateSelector SurrogateSelector { get; set; }

        /// <summary>
        /// This writes one Graph element in its own namespace, while the .NET Framework
        /// SoapFormatter writes a SOAP 1.1 envelope with SOAP encoding. So neither formatter can
        /// read what the other one writes.
        /// </summary>
        public void Serialize(Stream serializationStream, object graph)
        {
            if (serializationStream == null)
                throw new ArgumentNullException(nameof(serializationStream));
            XmlWriterSettings settings = new XmlWriterSettings { Indent = false, CloseOutput = false };
            using (XmlWriter writer = XmlWriter.Create(serializationStream, settings))
            {
                writer.WriteStartDocument();
                WriteValue(writer, "Graph", graph);
                writer.WriteEndDocument();
            }
        }

        public object Deserialize(Stream serializationStream)
        {
            if (serializationStream == null)
                throw new ArgumentNullException(nameof(serializationStream));
            XmlDocument document = new XmlDocument();
            document.Load(serializationStream);
            XmlElement root = document.DocumentElement;
            if (root == null || root.LocalName != "Graph" || root.NamespaceURI != NamespaceUri)
                throw new SerializationException("The stream holds no serialized graph.");
            return ReadValue(root);
        }

        /// <summary>
        /// Each object is written out in full at every place it is referenced. The .NET Framework
        /// formatter writes a shared object once and links to it by id and href, so it keeps object
        /// identity. That formatter also serializes any [Serializable] type field by field. This
        /// stub accepts only simple values, rank-one arrays of them, ISerializable objects and
        /// dictionaries.
        /// </summary>
        private void WriteValue(XmlWriter writer, string elementName, object value)
        {
            writer.WriteStartElement(elementName, NamespaceUri);
            if (value == null)
            {
                writer.WriteAttributeString("null", "true");
            }
            else if (IsSimple(value.GetType()))
            {
                WriteTypeAttributes(writer, value.GetType().FullName, value.GetType().Assembly.FullName);
                writer.WriteString(SimpleToString(value));
            }
            else if (value is Array array && array.Rank == 1 && IsSimple(value.GetType().GetElementType()))
            {
                WriteTypeAttributes(writer, value.GetType().FullName, value.GetType().Assembly.FullName);
                if (value is byte[] bytes)
                {
                    writer.WriteString(Convert.ToBase64String(bytes));
                }
                else
                {
                    foreach (object item in array)
                        WriteValue(writer, "Item", item);
                }
            }
            else if (value is ISerializable serializable)
            {
                SerializationInfo info = new SerializationInfo(value.GetType(), new FormatterConverter());
                ISerializationSurrogate surrogate = null;
                if (SurrogateSelector != null)
                    surrogate = SurrogateSelector.GetSurrogate(value.GetType(), Context, out _);
                if (surrogate != null)
                    surrogate.GetObjectData(value, info, Context);
                else
                    serializable.GetObjectData(info, Context);
                WriteTypeAttributes(writer, info.FullTypeName, info.AssemblyName);
                foreach (SerializationEntry entry in info)
                {
                    writer.WriteStartElement("Member", NamespaceUri);
                    writer.WriteAttributeString("name", entry.Name);
                    WriteValue(writer, "Value", entry.Value);
                    writer.WriteEndElement();
                }
            }
            else if (value is IDictionary dictionary)
            {
                WriteTypeAttributes(writer, value.GetType().FullName, value.GetType().Assembly.FullName);
                foreach (DictionaryEntry entry in dictionary)
                {
                    writer.WriteStartElement("Entry", NamespaceUri);
                    WriteValue(writer, "Key", entry.Key);
                    WriteValue(writer, "Value", entry.Value);
                    writer.WriteEndElement();
                }
            }
            else
            {
                throw new SerializationException(string.Format(CultureInfo.InvariantCulture,
                    "Type '{0}' is neither a simple value, an ISerializable nor a dictionary.", value.GetType().FullName));
            }
            writer.WriteEndElement();
        }

        /// <summary>
        /// The surrogate selector is used only when writing. The .NET Framework formatter also uses
        /// it when reading, by calling the surrogate's SetObjectData.
        /// </summary>
        private object ReadValue(XmlElement element)
        {
            if (element.GetAttribute("null") == "true")
                return null;
            Type type = BindType(element.GetAttribute("assembly"), element.GetAttribute("type"));
            if (IsSimple(type))
                return SimpleFromString(type, element.InnerText);
            if (type == typeof(byte[]))
                return Convert.FromBase64String(element.InnerText);
            if (type.IsArray)
            {
                XmlElement[] items = ChildElements(element, "Item");
                Array array = Array.CreateInstance(type.GetElementType(), items.Length);
                for (int i = 0; i < items.Length; i++)
                    array.SetValue(ReadValue(items[i]), i);
                return array;
            }
            if (typeof(ISerializable).IsAssignableFrom(type))
            {
                SerializationInfo info = new SerializationInfo(type, new FormatterConverter());
                foreach (XmlElement member in ChildElements(element, "Member"))
                {
                    object memberValue = ReadValue(ChildElements(member, "Value")[0]);
                    info.AddValue(member.GetAttribute("name"), memberValue, memberValue == null ? typeof(object) : memberValue.GetType());
                }
                ConstructorInfo constructor = type.GetConstructor(
                    BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null,
                    new[] { typeof(SerializationInfo), typeof(StreamingContext) }, null);
                if (constructor == null)
                    throw new SerializationException(string.Format(CultureInfo.InvariantCulture,
                        "Type '{0}' has no serialization constructor.", type.FullName));
                object result = constructor.Invoke(new object[] { info, Context });
                (result as IDeserializationCallback)?.OnDeserialization(this);
                // An IObjectReference is returned as it was built here. The .NET Framework
                // formatter replaces it with the result of its GetRealObject.
                return result;
            }
            if (typeof(IDictionary).IsAssignableFrom(type))
            {
                IDictionary dictionary = (IDictionary)Activator.CreateInstance(type, true);
                foreach (XmlElement entry in ChildElements(element, "Entry"))
                    dictionary[ReadValue(ChildElements(entry, "Key")[0])] = ReadValue(ChildElements(entry, "Value")[0]);
                return dictionary;
            }
            throw new SerializationException(string.Format(CultureInfo.InvariantCulture,
                "Type '{0}' cannot be read back.", type.FullName));
        }

        private Type BindType(string assemblyName, string typeName)
        {
            Type type = null;
            if (Binder != null)
                type = Binder.BindToType(assemblyName, typeName);
            if (type == null)
            {
                Assembly assembly = string.IsNullOrEmpty(assemblyName) ? typeof(object).Assembly : Assembly.Load(new AssemblyName(assemblyName));
                type = assembly.GetType(typeName, false);
            }
            if (type == null)
                throw new SerializationException(string.Format(CultureInfo.InvariantCulture,
                    "Type '{0}, {1}' cannot be found.", typeName, assemblyName));
            return type;
        }

        private static void WriteTypeAttributes(XmlWriter writer, string typeName, string assemblyName)
        {
            writer.WriteAttributeString("type", typeName);
            writer.WriteAttributeString("assembly", assemblyName);
        }

        private static XmlElement[] ChildElements(XmlElement parent, string localName)
        {
            System.Collections.Generic.List<XmlElement> result = new System.Collections.Generic.List<XmlElement>();
            foreach (XmlNode node in parent.ChildNodes)
            {
                if (node is XmlElement child && child.LocalName == localName && child.NamespaceURI == NamespaceUri)
                    result.Add(child);
            }
            return result.ToArray();
        }

        private static bool IsSimple(Type type)
        {
            return type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal)
                || type == typeof(DateTime) || type == typeof(TimeSpan) || type == typeof(Guid);
        }

        private static string SimpleToString(object value)
        {
            switch (value)
            {
                case DateTime dateTime:
                    return XmlConvert.ToString(dateTime, XmlDateTimeSerializationMode.RoundtripKind);
                case TimeSpan timeSpan:
                    return XmlConvert.ToString(timeSpan);
                case Guid guid:
                    return guid.ToString();
                case char c:
                    return ((int)c).ToString(CultureInfo.InvariantCulture);
                case Enum e:
                    return Convert.ToInt64(e, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
                case float f:
                    return f.ToString("R", CultureInfo.InvariantCulture);
                case double d:
                    return d.ToString("R", CultureInfo.InvariantCulture);
                default:
                    return Convert.ToString(value, CultureInfo.InvariantCulture);
            }
        }

        private static object SimpleFromString(Type type, string text)
        {
            if (type == typeof(string))
                return text;
            if (type == typeof(DateTime))
                return XmlConvert.ToDateTime(text, XmlDateTimeSerializationMode.RoundtripKind);
            if (type == typeof(TimeSpan))
                return XmlConvert.ToTimeSpan(text);
            if (type == typeof(Guid))
                return new Guid(text);
            if (type == typeof(char))
                return (char)int.Parse(text, CultureInfo.InvariantCulture);
            if (type.IsEnum)
                return Enum.ToObject(type, long.Parse(text, CultureInfo.InvariantCulture));
            return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        }
    }
}
