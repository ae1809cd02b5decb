/*
 * Serializes an array of ObjectInformation entries to and from XML under the XmlRoot namespace,
 * either through caller-supplied readers and writers or through strings.
 */
using System.Xml.XPath;
using System.Xml.Serialization;
using System.Text;
using System.IO;
using System.Xml;
using SybeTixServer.Common.Services;

namespace SybeTixServer.Workflow.Configuration
{
    /// <summary>
    /// Represents a collection of ObjectInformation objects
    /// </summary>
	[XmlRoot("ObjectInformationCollection", Namespace = XmlSchemaDefinition.XmlNamespaceUri)]
	public class ObjectInformationCollection
	{
		/// <summary>
		/// Built once and shared by every call, since constructing an XmlSerializer for a type is
		/// costly.
		/// </summary>
		static XmlSerializer _serializer = new XmlSerializer(typeof(ObjectInformationCollection));

		public string ToXml()
		{
			var res = new StringBuilder();
			var settings = new System.Xml.XmlWriterSettings(); 
			settings.Indent = true;
			settings.OmitXmlDeclaration = true;
			// Output is indented and has no XML declaration. The writer must be disposed, which
			// flushes it, before the builder is read.
			using(var xmlWriter = System.Xml.XmlWriter.Create(res, settings))
			{
				this.ToXml(xmlWriter);
			}

			return res.ToString();
		}

		public void ToXml(XmlWriter destination)
		{
			_serializer.Serialize(destination, this);
		}

		public static ObjectInformationCollection FromXml(XmlReader source)
		{
			var newObject = (ObjectInformationCollection)_serializer.Deserialize(source);

			return newObject;
		}

		public static ObjectInformationCollection FromXml(string xml)
		{
			// The string is parsed with default XmlReader settings.
			using(var sr = new StringReader(xml))
			using(var xmlReader = XmlReader.Create(sr))
			{
				return ObjectInformationCollection.FromXml(xmlReader);
			}
		}

		[XmlArrayItem("ObjectInformation")]
		[XmlArray("ObjectInformations")]
		public ObjectInformation[] Objects
		{
			get { return this._array; }
			set { this._array = value; }
		}

		ObjectInformation[] _array;
	}
}
