/*
 * Describes which object classes, and optionally which of their attributes, a change-history log
 * query covers, and converts that description to and from XML objects and strings.
 * ChangeHistoryLogFilter owns a collection of per-class filters keyed by class name, and that
 * collection carries an AllClasses flag that cannot be on while any filter is listed. ToXmlObject
 * walks down from the filter to each class filter and then to each attribute name. FromXmlObject
 * rebuilds the same shape, reading null arrays in the XML object as meaning all classes or no
 * attributes. ToXml and FromXml wrap these conversions with the serializer exposed on Request.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using SybeTixServer.Requests;
using SybeTixServer.XmlObjects;

namespace SybeTixServer.Common.Services
{
    public class ChangeHistoryLogClassFilter
    {
        public ChangeHistoryLogClassFilter(string className)
        {
            _className = className;
        }

        public string ClassName
        {
            get
            {
                return _className;
            }
        }

        public ArsAttributeNameCollection Attributes
        {
            get
            {
                return _attributes;
            }
        }

        public XmlChangeHistoryLogClassFilter ToXmlObject()
        {
            var xmlFilter = new XmlChangeHistoryLogClassFilter();
            xmlFilter.Name = _className;

            // When no attributes are listed, Attributes stays null in the XML object.
            // FromXmlObject reads that back as an empty collection.
            if (_attributes.Count > 0)
            {
                var attributeNames = new string[_attributes.Count];
                // Copies the names out of the collection into an array so that each one can be
                // paired with an index while the XML attribute array is filled.
                _attributes.CopyTo(attributeNames, 0);

                xmlFilter.Attributes = new XmlArsAttributeName[attributeNames.Length];
                for (int i = 0; i < attributeNames.Length; ++i)
                {
                    xmlFilter.Attributes[i] = new XmlArsAttributeName();
                    xmlFilter.Attributes[i].Name = attributeNames[i];
                }
            }

            return xmlFilter;
        }

        public static ChangeHistoryLogClassFilter FromXmlObject(XmlChangeHistoryLogClassFilter xmlObject)
        {
            var classFilter = new ChangeHistoryLogClassFilter(xmlObject.Name);

            if (xmlObject.Attributes != null)
            {
                // Attribute names are added in the order they appear in the XML array.
                foreach (var xmlAttributeName in xmlObject.Attributes)
                {
                    classFilter._attributes.Add(xmlAttributeName.Name);
                }
            }

            return classFilter;
        }

        private readonly string _className;
        /// <summary>
        /// The field is readonly and created with the object, so callers fill it through Attributes
        /// rather than replacing it. It is never null, which ToXmlObject relies on when it reads
        /// Count.
        /// </summary>
        private readonly ArsAttributeNameCollection _attributes = new SimpleArsAttributeNameCollection();
    }

    public class ChangeHistoryLogClassFilterCollection : KeyedCollection<string, ChangeHistoryLogClassFilter>
    {
        /// <summary>
        /// Items are keyed by ClassName, so lookups go by class name. KeyedCollection rejects a
        /// second filter with the same class name by throwing an ArgumentException.
        /// </summary>
        protected override string GetKeyForItem(ChangeHistoryLogClassFilter item)
        {
            return item.ClassName;
        }

        /// <summary>
        /// Adding any class filter cancels AllClasses, so the collection never holds filters while
        /// in all-classes mode.
        /// </summary>
        protected override void InsertItem(int index, ChangeHistoryLogClassFilter item)
        {
            _allClasses = false;
            base.InsertItem(index, item);
        }

        public bool AllClasses
        {
            get
            {
                return _allClasses;
            }
            // Setting AllClasses to true discards every class filter. Setting it to false keeps
            // them.
            set
            {
                _allClasses = value;
                if (value)
                {
                    this.Clear();
                }
            }
        }

        /// <summary>
        /// Starts false, so a new collection lists no classes until filters are added or AllClasses
        /// is set.
        /// </summary>
        private bool _allClasses;
    }

    public class ChangeHistoryLogFilter
    {
        public ChangeHistoryLogClassFilterCollection Classes
        {
            get
            {
                return _classes;
            }
        }

        public XmlChangeHistoryLogFilter ToXmlObject()
        {
            var xmlFilter = new XmlChangeHistoryLogFilter();
            // In all-classes mode, Classes stays null in the XML. FromXmlObject relies on that
            // null to restore AllClasses. If the mode is off but no classes are listed, an empty
            // array is written, which means no classes.
            if (!_classes.AllClasses)
            {
                xmlFilter.Classes = new XmlChangeHistoryLogClassFilter[_classes.Count];
                for (int i = 0; i < xmlFilter.Classes.Length; ++i)
                {
                    // The int indexer reads filters by position, so classes are written in
                    // insertion order.
                    xmlFilter.Classes[i] = _classes[i].ToXmlObject();
                }
            }
            return xmlFilter;
        }

        public static ChangeHistoryLogFilter FromXmlObject(XmlChangeHistoryLogFilter xmlObject)
        {
            var filter = new ChangeHistoryLogFilter();
            if (xmlObject.Classes == null)
            {
                // Restores all-classes mode. On a freshly created filter, the Clear that this
                // triggers has nothing to remove.
                filter.Classes.AllClasses = true;
            }
            else
            {
                // An empty XML array ends here with no classes and AllClasses false.
                filter.Classes.AllClasses = false;
                foreach (var xmlClassFilter in xmlObject.Classes)
                {
                    filter.Classes.Add(ChangeHistoryLogClassFilter.FromXmlObject(xmlClassFilter));
                }
            }
            return filter;
        }

        public string ToXml()
        {
            return Request.XmlSerializer.Serialize(ToXmlObject());
        }

        public static ChangeHistoryLogFilter FromXml(string xml)
        {
            // Deserializes the string as XmlChangeHistoryLogFilter and then rebuilds the filter
            // through FromXmlObject. The cast assumes that the serializer returns that type.
            return ChangeHistoryLogFilter.FromXmlObject((XmlChangeHistoryLogFilter)Request.XmlSerializer.Deserialize(typeof(XmlChangeHistoryLogFilter), xml));
        }

        private readonly ChangeHistoryLogClassFilterCollection _classes = new ChangeHistoryLogClassFilterCollection();
    }
}
