/*
 * Holds report operation fragments for XML serialization, each written as a sibling "Operation"
 * element with no wrapper around the list.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace SybeTixServer.XmlObjects
{
    [XmlInclude(typeof(XmlReportOperationFragment))]
    public class XmlReportOperationFragmentCollection
    {
        [XmlElement("Operation")]
        public List<XmlReportOperationFragment> Items { get { return _items; } }
        /// <summary>
        /// Created once and never replaced, so Items is never null and deserialization adds to this
        /// same list.
        /// </summary>
        readonly List<XmlReportOperationFragment> _items = new List<XmlReportOperationFragment>();
    }
}
