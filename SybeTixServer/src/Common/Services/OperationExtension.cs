/*
 * Holds a named extension whose payload is either an object the shared Request serializer handles
 * or a raw XmlDocument. FromXmlObject deserializes the stored XML when the serializer recognizes
 * it and otherwise keeps the document itself. ToXmlObject reverses that choice. Clone runs both
 * conversions, so it copies serializable payloads through XML but shares an XmlDocument payload
 * with the original.
 */
using System.IO;
using System.Xml;
using SybeTixServer.Requests;

namespace SybeTixServer.Common.Services {
    public class OperationExtension {
        private string _name;
        private object _data;

        public string Name {
            get { return _name; }
            set { _name = value; }
        }

        public object Data {
            get { return _data; }
            set { _data = value; }
        }

        public void FromXmlObject(SybeTixServer.XmlObjects.XmlOperationExtension o) {
            Name = o.Name;
            if (Request.XmlSerializer.CanDeserializeDocument(o.XmlData)) {
                using (var reader = new StringReader(o.XmlData.OuterXml)) {
                    using (var xmlReader = new XmlTextReader(reader)) {
                        // A null XmlResolver stops the reader from fetching external entities or
                        // DTDs referenced by the stored XML while deserializing.
                        xmlReader.XmlResolver = null;
                        _data = Request.XmlSerializer.Deserialize(xmlReader);
                    }
                }
            }
            else {
                _data = o.XmlData;
            }
        }

        public SybeTixServer.XmlObjects.XmlOperationExtension ToXmlObject() {
            var result = new XmlObjects.XmlOperationExtension();
            result.Name = Name;
            var xmlData = Data as XmlDocument;
            if (xmlData != null) {
                result.XmlData = xmlData;
            }
            else if (Data != null) {
                // A non-null payload that is neither an XmlDocument nor serializable throws
                // InvalidOperationException, and so does Clone. A null Data leaves XmlData unset.
                if (!Request.XmlSerializer.CanSerializeObject(Data))
                    throw new System.InvalidOperationException();
                result.XmlData = new XmlDocument();
                // The writer from AppendChild writes the serialized object as the new document's
                // root element. Disposing it at the end of the using block finishes the write.
                using (var writer = result.XmlData.CreateNavigator().AppendChild()) {
                    Request.XmlSerializer.Serialize(Data, writer);
                }
            }
            return result;
        }

        public OperationExtension Clone() {
            var result = new OperationExtension();
            result.FromXmlObject(ToXmlObject());
            return result;
        }
    }
}
