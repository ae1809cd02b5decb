/*
 * Holds a GUID and an XML document and converts them to and from an XmlApplicationData object.
 * ToXmlObject copies both fields across as they are, while FromXmlObject turns a missing GUID into
 * Guid.Empty.
 */
using System;
using System.Collections.ObjectModel;
using System.Xml;
using SybeTixServer.XmlObjects;

namespace SybeTixServer.Common.Services
{
    public class ApplicationData
    {
        private Guid _guid;
        private XmlDocument _data;

        public Guid Guid
        {
            get { return _guid; }
            set { _guid = value; }
        }

        public XmlDocument Data
        {
            get { return _data; }
            set { _data = value; }
        }

        public XmlApplicationData ToXmlObject()
        {
            return new XmlApplicationData
            {
                Guid = _guid,
                Data = _data
            };
        }

        /// <summary>
        /// A null Guid on the input becomes Guid.Empty, so a round trip does not restore null. The
        /// same XmlDocument reference is shared rather than copied.
        /// </summary>
        public static ApplicationData FromXmlObject(XmlApplicationData xmlApplicationData)
        {
            return new ApplicationData
            {
                Guid = xmlApplicationData.Guid.HasValue ? xmlApplicationData.Guid.Value : Guid.Empty,
                Data = xmlApplicationData.Data
            };
        }
    }

    public class ApplicationDataCollection : Collection<ApplicationData>
    {
        public ApplicationDataCollection()
        {
        }
    }
}
