/*
 * Models the items of an execution report and converts each one to and from its XML counterpart.
 * ExecutionReportList keeps named list entries, matched by name without regard to case. It plugs
 * those entries into the base item's XML conversion through its two internal overrides. The
 * attribute, object and list entry types each pair a ToXmlObject instance method with a static
 * FromXmlObject factory, and both directions keep the order of items.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SybeTixServer.Requests;
using SybeTixServer.XmlObjects;
using SybeTixServer.ARSAdministration;

namespace SybeTixServer.Common.Services
{
    public sealed class ExecutionReportList : ExecutionReportBaseItem
    {
        internal ExecutionReportList(string id)
            : base(id)
        {
        }

        internal ExecutionReportList()
            : base()
        {
        }

		public override ExecutionReportItemType Type
		{
			get
			{
				return (ExecutionReportItemType.List);
			}
		}

		/// <summary>
		/// Entries stay in insertion order; that order is the order written to XML and read back.
		/// </summary>
		private readonly List<ExecutionReportListItem> _listItems = new List<ExecutionReportListItem>();

        public List<ExecutionReportListItem> ListItems
        {
            get { return _listItems; }
        }

        /// <summary>
        /// Acts as get-or-add: when an entry with the same name exists, it is returned unchanged,
        /// so a different description passed here is dropped rather than applied.
        /// </summary>
        public ExecutionReportListItem AddListItem(string name, string description)
		{
			if (name == null) throw new ArgumentNullException("name");
            // The lookup ignores case, so adding "Mail" after "mail" returns the existing "mail"
            // entry and adds nothing.
            var res = GetListItem(name);
            if (res != null)
                return res;
            res = new ExecutionReportListItem() { Name = name, Description = description};
            _listItems.Add(res);
            return res;
		}

        /// <summary>
        /// Does nothing when no entry matches; when several match (possible through ListItems.Add
        /// or XML loading), only the first is removed.
        /// </summary>
        public void RemoveListItem(string name)
        {
            if (name == null) throw new ArgumentNullException("name");
            var listItem = GetListItem(name);
            if (listItem != null)
                _listItems.Remove(listItem);
        }

        /// <summary>
        /// Returns the first entry whose name matches ignoring case, or null when none does.
        /// </summary>
        public ExecutionReportListItem GetListItem(string name)
        {
            return _listItems.Where(e => string.Equals(name, e.Name, StringComparison.OrdinalIgnoreCase)).FirstOrDefault();
        }
        
        /// <summary>
        /// Lets the base class build and fill the common part of the XML object, then adds this
        /// list's entries.
        /// </summary>
        internal override XmlExecutionReportBaseItem InternalToXmlObject()
        {
            // The base is expected to create an XmlExecutionReportList here; any other type makes
            // the cast yield null and the method throws.
            var xmlObject = base.InternalToXmlObject() as XmlExecutionReportList;
            if (xmlObject == null)
                throw new ArgumentNullException("xmlObject");
            // The array is sized to the current count and filled by index, so the XML order
            // matches ListItems.
            xmlObject.ListItems = new XmlExecutionReportListItem[ListItems.Count];
            for (int i = 0; i < ListItems.Count; i++)
                xmlObject.ListItems[i] = ListItems[i].ToXmlObject();
            return (xmlObject);
        }
        /// <summary>
        /// Fills an instance built by the parameterless constructor from XML after the base has
        /// read the common fields.
        /// </summary>
        internal override void InternalFromXmlObject(XmlExecutionReportBaseItem o)
        {
            var xmlObject = o as XmlExecutionReportList;
            if (xmlObject == null)
                throw new ArgumentNullException("xmlObject");
            base.InternalFromXmlObject(xmlObject);
            // A missing ListItems array leaves the list empty.
            if (xmlObject.ListItems != null)
            {
                // Entries are appended straight to the list, bypassing AddListItem, so neither
                // existing entries nor duplicate names are checked.
                foreach (XmlExecutionReportListItem xmlListItem in xmlObject.ListItems)
                    ListItems.Add(ExecutionReportListItem.FromXmlObject(xmlListItem));
            }
        }
    }
    
    public sealed class ExecutionReportAttributeItem : IEDSReportAttributeItem
    {
        /// <summary>
        /// Old and new values of one attribute; entries may be null, which stand for values with no
        /// XML text.
        /// </summary>
        private readonly List<object> _oldValues = new List<object>();
        private readonly List<object> _newValues = new List<object>();

        public ExecutionReportAttributeItem()
        {
        }

		public string LdapName { get; set; }

		public ArsAttributeType Type { get; set; }

        public IList<object> OldValues
        {
            get { return _oldValues; }
        }
        public IList<object> NewValues
        {
            get { return _newValues; }
        }

        public XmlExecutionReportAttributeItem ToXmlObject()
        {
            var xmlObject = new XmlExecutionReportAttributeItem();
            xmlObject.Name = LdapName;
            xmlObject.Type = Type;
            // An empty list leaves the XML array unset instead of writing a zero-length array.
            if (OldValues.Count > 0)
            {
                int addedOldValues = 0;
                xmlObject.OldValues = new XmlArsAttributeValue[OldValues.Count];
                foreach (var value in OldValues)
                    xmlObject.OldValues[addedOldValues++] = RequestSerializationHelpers.ConvertArsAttributeValueToXmlObject(value);
            }
            if (NewValues.Count > 0)
            {
                int addedNewValues = 0;
                xmlObject.NewValues = new XmlArsAttributeValue[NewValues.Count];
                foreach (var value in NewValues)
                    xmlObject.NewValues[addedNewValues++] = RequestSerializationHelpers.ConvertArsAttributeValueToXmlObject(value);
            }
            return (xmlObject);
        }

        /// <summary>
        /// Rebuilds the values by the attribute type read from the same XML object, so the type
        /// must be present for the values to convert.
        /// </summary>
        public static ExecutionReportAttributeItem FromXmlObject(XmlExecutionReportAttributeItem xmlObject)
        {
            if (xmlObject == null)
                throw new ArgumentNullException("xmlObject");
            var rs = new ExecutionReportAttributeItem();
            rs.LdapName = xmlObject.Name;
            rs.Type = xmlObject.Type;
            if (xmlObject.OldValues != null)
            {
                foreach (XmlArsAttributeValue obj in xmlObject.OldValues)
                {
                    object value = null;
                    // An empty or missing XmlValue adds null rather than skipping, which keeps the
                    // positions of the other values unchanged.
                    if (!string.IsNullOrEmpty(obj.XmlValue))
                        value = RequestSerializationHelpers.ConvertXmlObjectToArsAttributeValue(obj, xmlObject.Type);
                    rs.OldValues.Add(value);
                }
            }
            if (xmlObject.NewValues != null)
            {
                foreach (XmlArsAttributeValue obj in xmlObject.NewValues)
                {
                    object value = null;
                    if (!string.IsNullOrEmpty(obj.XmlValue))
                        value = RequestSerializationHelpers.ConvertXmlObjectToArsAttributeValue(obj, xmlObject.Type);
                    rs.NewValues.Add(value);
                }
            }
            return (rs);
        }
    }

    public sealed class ExecutionReportObjectItem : IEDSReportObjectItem
    {
        public string LinkTo { get; set; }
        public string DisplayName { get; set; }
        public string Description { get; set; }
        public ExecutionReportObjectItemType Type { get; set; }

        public XmlExecutionReportObjectItem ToXmlObject()
        {
            return new XmlExecutionReportObjectItem
            {
                Type = Type,
                LinkTo = LinkTo,
                DisplayName = DisplayName,
                Description = Description,
            };
        }
        
        public static ExecutionReportObjectItem FromXmlObject(XmlExecutionReportObjectItem xmlObject)
        {
            if (xmlObject == null)
                throw new ArgumentNullException("xmlObject");
            return (new ExecutionReportObjectItem()
            {
                Type = xmlObject.Type,
                LinkTo = xmlObject.LinkTo,
                DisplayName = xmlObject.DisplayName,
                Description = xmlObject.Description,
            });
        }
    }
   
    /// <summary>
    /// A single name and description pair inside an ExecutionReportList.
    /// </summary>
    public sealed class ExecutionReportListItem
    {
        public string Name { get; set; }
        public string Description { get; set; }

        public XmlExecutionReportListItem ToXmlObject()
        {
            return new XmlExecutionReportListItem
            {
                Name = Name,
                Description = Description,
            };
        }
        public static ExecutionReportListItem FromXmlObject(XmlExecutionReportListItem xmlObject)
        {
            if (xmlObject == null)
                throw new ArgumentNullException("xmlObject");
            return (new ExecutionReportListItem()
            {
                Name = xmlObject.Name,
                Description = xmlObject.Description,
            });
        }
    }
   

}
