/*
 * Defines XML-serializable data classes for a deprovisioning report, all bound to the same XML
 * namespace. DeprovisionReports wraps one report. DeprovisionRequestInfo describes one object
 * being deprovisioned and holds DeprovisionPolicyInfo entries, each of which holds
 * DeprovisionAction entries. DeprovisionList holds attribute changes, with new and previous
 * values, plus item entries. Every collection property is get-only and created with its object, so
 * XmlSerializer fills these lists in place when reading. AddPolicyInfo and AddAction skip
 * duplicates, keyed on ApeGuid and action ID respectively.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace SybeTixServer.Workflow
{
    /// <summary>
    /// Root element REPORTS, wrapping a single REPORT element.
    /// </summary>
    [XmlRoot("REPORTS", Namespace="urn:schemas-quest-com:ActiveRolesServer")]
    public class DeprovisionReports
    {
        [XmlElement("REPORT")]
        public DeprovisionReport Report
        {
            get { return _report; }
            set { _report = value; }
        }
        /// <summary>
        /// Created eagerly so Report is non-null on a new instance; the public setter can still
        /// replace it, with null included.
        /// </summary>
        private DeprovisionReport _report = new DeprovisionReport();
    }

    
    /// <summary>
    /// Root element for one deprovisioning request: identifying attributes of the target object,
    /// the policies that applied to it, and its user state.
    /// </summary>
    [XmlRoot("deprovisionRequest", Namespace="urn:schemas-quest-com:ActiveRolesServer")]
    public class DeprovisionRequestInfo
    {
        /// <summary>
        /// Serialized as the element's text content, not as an attribute.
        /// </summary>
        [XmlText]
        public string Information
        {
            get { return (_information); }
            set { _information = value; }
        }

        [XmlAttribute("dn")]
        public string DN
        {
            get { return (_dn); }
            set { _dn = value; }
        }

        [XmlAttribute("policyDN")]
        public string PolicyDN
        {
            get { return (_policyDN); }
            set { _policyDN = value; }
        }
        
        [XmlAttribute("objectGuid")]
        public Guid ObjectGuid
        {
            get { return (_objectGuid); }
            set { _objectGuid = value; }
        }
        
        [XmlAttribute("name")]
        public string Name
        {
            get { return (_name); }
            set { _name = value; }
        }
        
        [XmlAttribute("folder")]
        public string Folder
        {
            get { return (_folder); }
            set { _folder = value; }
        }
        
        [XmlAttribute("objectClass")]
        public string ObjectClass
        {
            get { return (_objectClass); }
            set { _objectClass = value; }
        }

        [XmlAttribute("objectClassDisplaySpecifier")]
        public string ObjectClassDisplaySpecifier
        {
            get { return (_objectClassDisplaySpecifier); }
            set { _objectClassDisplaySpecifier = value; }
        }

        /// <summary>
        /// Because XmlElement is applied to a list, each policy is written as a repeated
        /// deprovisionPolicy child with no wrapper element. The list itself is public, so items
        /// added through it bypass the duplicate check in AddPolicyInfo.
        /// </summary>
        [XmlElement("deprovisionPolicy")]
        public List<DeprovisionPolicyInfo> Policies
        {
            get { return _policies; }
        }

        [XmlElement("userState")]
        public UserState UserState
        {
            get { return (_userState); }
            set { _userState = value; }
        }
        
        /// <summary>
        /// Scans the list linearly. If any existing entry has the same ApeGuid, it returns false
        /// and leaves the list unchanged; otherwise it appends and returns true. For example, with
        /// an entry for ApeGuid A already present, adding another A returns false, and adding B
        /// returns true.
        /// </summary>
        public bool AddPolicyInfo(DeprovisionPolicyInfo policyInfo)
        {
            foreach (DeprovisionPolicyInfo item in _policies)
            {
                if (item.ApeGuid == policyInfo.ApeGuid)
                    return false;
            }

            _policies.Add(policyInfo);
            return true;
        }
        
        /// <summary>
        /// Returns the first entry whose ApeGuid matches, or null if there is none. Since Policies
        /// can be filled directly or by deserialization, duplicates are possible, and later ones
        /// are not reached.
        /// </summary>
        public DeprovisionPolicyInfo GetPolicyInfo(Guid policyGuid)
        {
            foreach (DeprovisionPolicyInfo item in _policies)
            {
                if (item.ApeGuid == policyGuid)
                    return item;
            }

            return null;
        }

        /// <summary>
        /// Empties only the policy list; the DN, name, user state and other fields keep their
        /// values.
        /// </summary>
        public void Clear()
        {
            _policies.Clear();
        }
        
        UserState _userState;
        string _information;
        string _dn;
        string _policyDN;
        Guid _objectGuid;
        string _name;
        string _folder;
        string _objectClass;
        string _objectClassDisplaySpecifier;
        private readonly List<DeprovisionPolicyInfo> _policies = new List<DeprovisionPolicyInfo>();
    }
    
    /// <summary>
    /// Root element list, with an id attribute and repeated attribute and item child elements.
    /// </summary>
    [XmlRoot("list", Namespace="urn:schemas-quest-com:ActiveRolesServer")]
    public class DeprovisionList
    {
        public DeprovisionList()
        {
        }

        /// <summary>
        /// Sets only the ID; the attribute and item lists start empty.
        /// </summary>
        public DeprovisionList(int id)
        {
            this._id = id;
        }

        [XmlAttribute("id")]
        public int ID
        {
            get { return (_id); }
            set { _id = value; }
        }
        
        [XmlElement("attribute")]
        public List<DeprovisionListAttribute> Attributes
        {
            get { return (_attributes); }
        }

        [XmlElement("item")]
        public List<DeprovisionListItem> Items
        {
            get { return (_items); }
        }
        
        int _id;
        private readonly List<DeprovisionListAttribute> _attributes = new List<DeprovisionListAttribute>();
        private readonly List<DeprovisionListItem> _items = new List<DeprovisionListItem>();
    }
    
    [XmlRoot("attribute", Namespace="urn:schemas-quest-com:ActiveRolesServer")]
    public class DeprovisionListAttribute
    {
        [XmlAttribute("name")]
        public string Name
        {
            get { return (_name); }
            set { _name = value; }
        }
        
        /// <summary>
        /// Each new value becomes a separate value element, which allows multi-valued attributes.
        /// </summary>
        [XmlElement("value")]
        public List<string> NewValues
        {
            get { return (_newValues); }
        }
        
        /// <summary>
        /// Previous values are written as repeated prevvalue elements, alongside the value
        /// elements.
        /// </summary>
        [XmlElement("prevvalue")]
        public List<string> OldValues
        {
            get { return (_oldValues); }
        }
        
        string _name;
        private readonly List<string> _newValues = new List<string>();
        private readonly List<string> _oldValues = new List<string>();
    }
    
    [XmlRoot("item", Namespace="urn:schemas-quest-com:ActiveRolesServer")]
    public class DeprovisionListItem
    {
        [XmlText]
        public string Text
        {
            get { return (_text); }
            set { _text = value; }
        }
        
        [XmlAttribute("descriptionID")]
        public int DescriptionID
        {
            get { return (_descriptionID); }
            set { _descriptionID = value; }
        }
        
        [XmlAttribute("description")]
        public string Description
        {
            get { return (_description); }
            set { _description = value; }
        }
        
        [XmlAttribute("link")]
        public string Link
        {
            get { return (_link); }
            set { _link = value; }
        }

        string _text;
        int _descriptionID;
        string _description;
        string _link;
    }
    
    [XmlRoot("deprovisionPolicy", Namespace="urn:schemas-quest-com:ActiveRolesServer")]
    public class DeprovisionPolicyInfo
    {
        [XmlAttribute("name")]
        public string Name
        {
            get { return (_name); }
            set { _name = value; }
        }

        [XmlAttribute("id")]
        public long ID
        {
            get { return (_id); }
            set { _id = value; }
        }

        [XmlAttribute("typeID")]
        public long TypeID
        {
            get { return (_typeID); }
            set { _typeID = value; }
        }

        [XmlAttribute("apeGuid")]
        public Guid ApeGuid
        {
            get { return (_apeGuid); }
            set { _apeGuid = value; }
        }

        [XmlAttribute("apoGuid")]
        public Guid ApoGuid
        {
            get { return (_apoGuid); }
            set { _apoGuid = value; }
        }

        [XmlElement("action")]
        public List<DeprovisionAction> Actions
        {
            get { return (_actions); }
        }

        /// <summary>
        /// Linear search for the first action whose ID equals id. On a miss, action is set to null
        /// and the method returns false.
        /// </summary>
        public bool TryGetAction(long id, out DeprovisionAction action)
        {
            foreach (DeprovisionAction item in _actions)
            {
                if (item.ID == id)
                {
                    action = item;
                    return true;
                }
            }

            action = null;
            return false;
        }
        
        /// <summary>
        /// Appends action only when no existing action has an ID equal to the id argument;
        /// otherwise it does nothing, with no return value. The lookup uses id, not action.ID. For
        /// example, with an action of ID 5 present, AddAction(5, x) adds nothing, while
        /// AddAction(7, x) appends x.
        /// </summary>
        public void AddAction(long id, DeprovisionAction action)
        {
            DeprovisionAction deprovisionAction;
            if (!TryGetAction(id, out deprovisionAction))
                _actions.Add(action);
        }

        string _name;
        long _id;
        long _typeID;
        Guid _apeGuid;
        Guid _apoGuid;
        private readonly List<DeprovisionAction> _actions = new List<DeprovisionAction>();
    }

}
