/*
 * Turns an exception into a SOAP-formatted XmlDocument and back, and wraps that document in an
 * XmlError for responses. On the way out, a surrogate selector rewrites every exception in the
 * graph, inner ones included, so that the document names only Exception, SystemException or
 * ApplicationException, whichever is the nearest base type. On the way in, no selector is used.
 * Instead a binder admits only those three types, primitives, strings, arrays of them and the type
 * behind Exception.Data, so any other type name in the document makes deserialization throw. Both
 * directions share the allowed-type set kept by the selector.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters;
using System.Runtime.Serialization.Formatters.Soap;


namespace SybeTixServer
{
	public static class ArsExceptionSerializer
	{
		class SurrogateSelector : ISurrogateSelector
		{
			static Dictionary<Type, int> InitAllowedTypes()
			{
				var allowedTypes = new Dictionary<Type, int>();
				allowedTypes.Add(typeof(Exception), 0);
				allowedTypes.Add(typeof(SystemException), 0);
				allowedTypes.Add(typeof(ApplicationException), 0);
				return allowedTypes;
			}

			/// <summary>
			/// Used as a set: the same three keys decide which types get a surrogate and which
			/// exception types the binder accepts.
			/// </summary>
			static readonly Dictionary<Type, int> allowedTypes = InitAllowedTypes();

			internal sealed class TypeBinder : SerializationBinder
			{
				/// <summary>
				/// The runtime type of an exception's Data dictionary, which a serialized Exception
				/// carries, so it and its nested types must pass the binder.
				/// </summary>
				static readonly Type dataType = new Exception().Data.GetType();

				public override Type BindToType(string assemblyName, string typeName)
				{
					// A failed lookup returns null rather than throwing, so unknown names and
					// disallowed names both end in the same SerializationException.
					var type = Type.GetType(typeName + ", " + assemblyName, false);
					if (type != null && IsAllowed(type)) return type;
					throw new SerializationException("Type '" + typeName + "' is not expected in an error document.");
				}

				static bool IsAllowed(Type type)
				{
					while (type.IsArray) type = type.GetElementType();
					return allowedTypes.ContainsKey(type)
						|| type.IsPrimitive
						|| type == typeof(string)
						|| type == dataType
						|| type.DeclaringType == dataType;
				}
			};

			class Surrogate : ISerializationSurrogate
			{
				public Surrogate(Type type)
				{
					_type = type;
				}

				public void GetObjectData(object obj, SerializationInfo info, StreamingContext context)
				{
					((ISerializable)obj).GetObjectData(info, context);
					// Keeps the fields the exception writes itself but relabels the object, so an
					// ArgumentNullException is stored as SystemException.
					info.SetType(_type);
				}

				public object SetObjectData(object obj, SerializationInfo info,  StreamingContext context, ISurrogateSelector selector)
				{
					throw new NotSupportedException(); 
				}

				private Type _type;
			};

			private ISurrogateSelector nextSelector;

			#region ISurrogateSelector interface implementation
			public void ChainSelector(ISurrogateSelector selector)
			{
				nextSelector = selector;
			}

			public ISurrogateSelector GetNextSelector()
			{
				return nextSelector;
			}

			public ISerializationSurrogate GetSurrogate(Type type, StreamingContext context, out ISurrogateSelector selector)
			{
				// Walks up the base chain, for example ArgumentNullException, then
				// ArgumentException, then SystemException, which is the first key found; a type
				// with no allowed ancestor gets no surrogate.
				for (;type != null; type = type.BaseType)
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
			#endregion
		};

		public static XmlObjects.XmlError ExceptionToXmlError(Exception e)
		{
			var doc = ExceptionToXmlDocument(e);
			if (null == doc) return null;
			return new XmlObjects.XmlError { ErrorDocument = doc };
		}

		public static Exception XmlErrorToException(XmlObjects.XmlError e)
		{
			if (null == e) return null;
			return XmlDocumentToException(e.ErrorDocument);
		}

		public static XmlDocument ExceptionToXmlDocument(Exception e)
		{
			if (null == e) return null;

			using (var stream = new MemoryStream())
			{
				var formatter = new SoapFormatter(
					selector: new SurrogateSelector(),
					context: new StreamingContext(StreamingContextStates.Persistence));
				formatter.Serialize(stream, e);

				// Rewind so that XmlDocument reads the SOAP envelope from its start.
				stream.Seek(0, SeekOrigin.Begin);
				var doc = new XmlDocument();
				doc.Load(stream);
				return doc;
			}
		}

		public static Exception XmlDocumentToException(XmlDocument document)
		{
			if (null == document) return null;

			using (var stream = new MemoryStream())
			{
				document.Save(stream);
				stream.Seek(0, SeekOrigin.Begin);

				var formatter = new SoapFormatter(
					selector: null,
					context: new StreamingContext(StreamingContextStates.Persistence));
				// No selector is set here, so objects are rebuilt under their relabelled base
				// types; the binder is the only type check on this path.
				formatter.Binder = new SurrogateSelector.TypeBinder();
				var e = (Exception)formatter.Deserialize(stream);
				return e;
			}
		}
	};
}
