/*
 * Converts exceptions to and from SOAP-formatted XML documents, and wraps those documents in
 * XmlError objects for the XML request and response types. When writing, a surrogate selector
 * records each exception under the nearest of Exception, SystemException and ApplicationException
 * in its base chain, so only that small set of type names reaches the document. When reading, a
 * serialization binder accepts only those types, two internal collection types and a few simple
 * types from the core library, and rejects every other name. Both directions go through an
 * in-memory stream, and a null input gives null at every public entry point.
 */
using System;
using System.IO;
using System.Xml;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Soap;
using System.Collections.Generic;
using System.Reflection;
using System.Xml.Serialization;

namespace SybeTixServer
{
    public static class ArsExceptionSerializer
    {
        public static XmlObjects.XmlError ExceptionToXmlError(Exception e)
        {
            XmlDocument doc = ExceptionToXmlDocument(e);
            // Returns null instead of an empty wrapper when there is no exception to write.
            if (doc == null)
                return null;
            XmlObjects.XmlError errorObject = new XmlObjects.XmlError();
            errorObject.ErrorDocument = doc;
            return errorObject;
        }

        public static Exception XmlErrorToException(XmlObjects.XmlError e)
        {
            if (e == null)
                return null;
            return XmlDocumentToException(e.ErrorDocument);
        }

        public static XmlDocument ExceptionToXmlDocument(Exception e)
        {
            if (e == null)
                return null;
            using (MemoryStream stream = new MemoryStream())
            {
                // The custom selector makes the formatter hand every exception in the graph, inner
                // ones included, to Surrogate; an ArgumentNullException, for example, walks up
                // through ArgumentException to SystemException and is recorded as SystemException,
                // so its own type is not kept.
                SoapFormatter formatter = new SoapFormatter(
                    new SurrogateSelector(),
                    new StreamingContext(StreamingContextStates.Persistence));
                formatter.Serialize(stream, e);
                // Rewind so XmlDocument.Load reads the SOAP envelope from its start rather than
                // from the end of the data just written.
                stream.Seek(0, SeekOrigin.Begin);
                XmlDocument doc = new XmlDocument();
                doc.Load(stream);
                return doc;
            }

        }

        public static Exception XmlDocumentToException(XmlDocument document)
        {
            if (document == null)
                return null;
            using (MemoryStream stream = new MemoryStream())
            {
                document.Save(stream);
                // The document is saved into the stream and rewound before the formatter reads it
                // back.
                stream.Seek(0, SeekOrigin.Begin);
                // No surrogate selector here, because Surrogate cannot rebuild objects; reading
                // relies on the types' own deserialization constructors, with the binder deciding
                // which types may appear.
                SoapFormatter formatter = new SoapFormatter(null,
                    new StreamingContext(StreamingContextStates.Persistence));
                formatter.Binder = new ExceptionBinder();
                return (Exception)formatter.Deserialize(stream);
            }
        }

        /// <summary>
        /// Maps each type named in the SOAP stream to a Type by looking only in the assembly that
        /// defines Exception; a name not found there, or one that fails IsAllowed, makes
        /// deserialization throw SerializationException.
        /// </summary>
        private sealed class ExceptionBinder : SerializationBinder
        {
            /// <summary>
            /// Used as a set of full type names; the int values are never read. Ordinal comparison
            /// means names must match exactly, case included.
            /// </summary>
            private static readonly Dictionary<string, int> allowedTypeNames = InitAllowedTypeNames();

            private static Dictionary<string, int> InitAllowedTypeNames()
            {
                Dictionary<string, int> res = new Dictionary<string, int>(StringComparer.Ordinal);
                res.Add(typeof(Exception).FullName, 0);
                res.Add(typeof(SystemException).FullName, 0);
                res.Add(typeof(ApplicationException).FullName, 0);
                // These two types are internal to the core library, so they are listed by name
                // instead of through typeof.
                res.Add("System.Collections.ListDictionaryInternal", 0);
                res.Add("System.Collections.ListDictionaryInternal+DictionaryNode", 0);
                return res;
            }

            private static bool IsAllowed(Type type)
            {
                if (allowedTypeNames.ContainsKey(type.FullName))
                    return true;
                // Arrays are judged by their element type, so string[] and int[] pass, while
                // Exception[] fails because its full name is not listed and Exception is not one
                // of the simple types.
                Type element = type.IsArray ? type.GetElementType() : type;
                return element.IsPrimitive || element == typeof(string) || element == typeof(decimal)
                    || element == typeof(DateTime) || element == typeof(TimeSpan) || element == typeof(Guid);
            }

            public override Type BindToType(string assemblyName, string typeName)
            {
                Assembly coreAssembly = typeof(Exception).Assembly;
                // A missing or empty assembly name, or one whose simple name equals the core
                // library's, is looked up there; only the Name part is compared, so version and
                // key parts of the name do not matter.
                if (string.IsNullOrEmpty(assemblyName)
                    || new AssemblyName(assemblyName).Name == coreAssembly.GetName().Name)
                {
                    // With false, GetType returns null for an unknown name instead of throwing,
                    // and that case falls through to the exception below.
                    Type type = coreAssembly.GetType(typeName, false);
                    if (type != null && IsAllowed(type))
                        return type;
                }
                throw new SerializationException(
                    string.Format("Type '{0}, {1}' is not permitted in an error document.", typeName, assemblyName));
            }
        }

        /// <summary>
        /// Supplies a Surrogate for any type whose base chain reaches one of the three listed
        /// exception types; every other type gets null and is written by the formatter as usual.
        /// </summary>
        private class SurrogateSelector : ISurrogateSelector
        {
            private static readonly Dictionary<Type, int> allowedTypes = InitAllowedTypes();
            private ISurrogateSelector nextSelector;

            private static Dictionary<Type, int> InitAllowedTypes()
            {
                Dictionary<Type, int> res = new Dictionary<Type, int>();
                res.Add(typeof(Exception), 0);
                res.Add(typeof(SystemException), 0);
                res.Add(typeof(ApplicationException), 0);
                return res;
            }

            public void ChainSelector(ISurrogateSelector selector)
            {
                this.nextSelector = selector;
            }

            public ISurrogateSelector GetNextSelector()
            {
                return this.nextSelector;
            }

            public ISerializationSurrogate GetSurrogate(Type type, StreamingContext context, out ISurrogateSelector selector)
            {
                // Walks from the type itself up through BaseType, so the first hit is the closest
                // listed ancestor; a class deriving directly from ApplicationException is matched
                // as ApplicationException.
                for (; type != null; type = type.BaseType)
                {
                    if (allowedTypes.ContainsKey(type))
                    {
                        selector = this;
                        return new Surrogate(type);
                    }
                }
                selector = null;
                return null;
            }

            private class Surrogate : ISerializationSurrogate
            {
                private Type _type;

                public Surrogate(Type type)
                {
                    this._type = type;
                }

                /// <summary>
                /// Lets the exception write its own fields first, then relabels the entry with the
                /// allowed base type, so the stream names that type instead of the real one.
                /// </summary>
                public void GetObjectData(
                    object obj,
                    SerializationInfo info,
                    StreamingContext context)
                {
                    ((ISerializable)obj).GetObjectData(info, context);
                    info.SetType(_type);
                }

                public object SetObjectData(
                    object obj,
                    SerializationInfo info,
                    StreamingContext context,
                    ISurrogateSelector selector)
                {
                    throw new NotSupportedException();
                }
            }
        }
    }
}
