/*
 * Defines an XML-serializable list made of an integer id, named attributes carrying new and
 * previous string values, and text items with description and link data, all in the namespace
 * given by the XmlRoot attributes. XmlSerializer maps each property through its attribute: simple
 * values become XML attributes, the lists become repeated child elements with no wrapper element,
 * and item text becomes element content. The collection properties have getters only, so
 * deserialization fills the lists each instance creates for itself.
 */
using System.Collections.Generic;

using System.Xml.Serialization;

namespace SybeTixServer.Common.Services
{
    [XmlRoot( ElementName = "list", Namespace = "urn:schemas-quest-com:ActiveRolesServer" )]
    public class DeprovisionList
    {
        private int _id;
        /// <summary>
        /// Created with the instance and never replaced, so Attributes and Items are never null and
        /// callers add to them in place.
        /// </summary>
        private readonly List<DeprovisionListAttribute> _attributes =
            new List<DeprovisionListAttribute>();

        private readonly List<DeprovisionListItem> _items =
            new List<DeprovisionListItem>();

        /// <summary>
        /// XmlSerializer needs this parameterless constructor; the id stays 0 until the id
        /// attribute is read.
        /// </summary>
        public DeprovisionList()
        {
        }

        public DeprovisionList( int id )
        {
            _id = id;
        }

        [XmlAttribute( AttributeName = "id" )]
        public int ID
        {
            get
            {
                return _id;
            }
            set
            {
                _id = value;
            }
        }

        [XmlElement( ElementName = "attribute" )]
        public List<DeprovisionListAttribute> Attributes
        {
            get
            {
                return _attributes;
            }
        }

        [XmlElement( ElementName = "item" )]
        public List<DeprovisionListItem> Items
        {
            get
            {
                return _items;
            }
        }
    }


    [XmlRoot( ElementName = "attribute", Namespace = "urn:schemas-quest-com:ActiveRolesServer" )]
    public class DeprovisionListAttribute
    {
        private readonly List<string> _newValues =
            new List<string>();

        private readonly List<string> _oldValues =
            new List<string>();

        private string _name;
        private string _ldapName;

        public DeprovisionListAttribute()
        {
        }

        [XmlAttribute( AttributeName = "name" )]
        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
            }
        }

        [XmlAttribute( AttributeName = "ldapName" )]
        public string LdapName
        {
            get
            {
                return _ldapName;
            }
            set
            {
                _ldapName = value;
            }
        }

        /// <summary>
        /// Each value element becomes one entry here and each prevvalue element one entry in
        /// OldValues. The two lists are filled independently, and nothing here requires their
        /// lengths to match.
        /// </summary>
        [XmlElement( ElementName = "value" )]
        public List<string> NewValues
        {
            get
            {
                return _newValues;
            }
        }

        [XmlElement( ElementName = "prevvalue" )]
        public List<string> OldValues
        {
            get
            {
                return _oldValues;
            }
        }
    }

    [XmlRoot( ElementName = "item", Namespace = "urn:schemas-quest-com:ActiveRolesServer" )]
    public class DeprovisionListItem
    {
        private string _text;
        private int _descriptionID;
        private string _description;
        private string _link;

        public DeprovisionListItem()
        {
        }

        /// <summary>
        /// Element content of the item, written alongside its attributes.
        /// </summary>
        [XmlText]
        public string Text
        {
            get
            {
                return _text;
            }
            set
            {
                _text = value;
            }
        }

        /// <summary>
        /// An int attribute: a missing descriptionID reads as 0, and non-numeric text makes
        /// deserialization fail.
        /// </summary>
        [XmlAttribute( AttributeName = "descriptionID" )]
        public int DescriptionID
        {
            get
            {
                return _descriptionID;
            }
            set
            {
                _descriptionID = value;
            }
        }

        [XmlAttribute( AttributeName = "description" )]
        public string Description
        {
            get
            {
                return _description;
            }
            set
            {
                _description = value;
            }
        }

        [XmlAttribute( AttributeName = "link" )]
        public string Link
        {
            get
            {
                return _link;
            }
            set
            {
                _link = value;
            }
        }
    }

}
