/*
 * Holds a named set of settings that XmlSerializer maps to the attributes of one XML element, one
 * attribute per property; instances come from deserialization or from code that supplies only a
 * name.
 */
using System.Runtime.Serialization.Formatters.Soap;
using System.Xml;
using System.Xml.Serialization;

namespace SybeTixServer
{
    public class ArsPropertyDefinition
    {
        /// <summary>
        /// XmlSerializer needs this public parameterless constructor, and any attribute missing
        /// from the XML leaves its property at null, 0 or false.
        /// </summary>
        public ArsPropertyDefinition()
        {
            // For serialization/deserialization
        }

        public ArsPropertyDefinition(string name)
        {
            Name = name;
        }

        /// <summary>
        /// These attribute names define the stored XML, so renaming one makes XML saved earlier
        /// load with that property left at its default.
        /// </summary>
        [XmlAttribute("name")]
        public string Name { get; set; }

        [XmlAttribute("charNumber")]
        public int CharNumber { get; set; }

        [XmlAttribute("fillingChar")]
        public string FillingChar { get; set; }

        [XmlAttribute("limitValueString")]
        public bool LimitValueString { get; set; }

        [XmlAttribute("limitValueCount")]
        public int LimitValueCount { get; set; }

        [XmlAttribute("adjustCase")]
        public bool AdjustCase { get; set; }

        [XmlAttribute("makeCaseLower")]
        public bool MakeCaseLower { get; set; }

        [XmlAttribute("excludeCharacters")]
        public bool ExcludeCharacters { get; set; }

        [XmlAttribute("excludedCharacters")]
        public string ExcludedCharacters { get; set; }

        [XmlAttribute("excludeSpace")]
        public bool ExcludeSpace { get; set; }
    }
}
