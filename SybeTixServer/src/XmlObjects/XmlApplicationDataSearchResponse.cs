/*
 * Search response that lists each matching ApplicationData item inside an
 * ApplicationDataCollection wrapper element.
 */
using System.Xml.Serialization;

namespace SybeTixServer.XmlObjects
{
    [XmlRoot("ApplicationDataSearchResponse", Namespace = "urn:schemas-quest-com:ActiveRolesServer")]
    public class XmlApplicationDataSearchResponse
    {
        // Populated by the handler of the request.

        [XmlArray("ApplicationDataCollection")]
        [XmlArrayItem("ApplicationData", typeof(XmlApplicationData))]
        public XmlApplicationData[] ApplicationDataCollection = null;
    }
}
