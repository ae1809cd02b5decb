/*
 * An object model that XmlSerializer maps to a deprovisioning report. The report holds the request
 * that was run and the request that undoes it. An action carries its name and numeric ids as
 * attributes, a description element, and repeated parameter, list and modifiedAttribute elements.
 * Descriptions and parameters keep their id as an attribute and their content as element text.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace SybeTixServer.Common.Services
{
    // The deprovisioning report and its actions; the other report types build in SybeTixServer.
    [XmlRoot("REPORT", Namespace="urn:schemas-quest-com:ActiveRolesServer")]
    public class DeprovisionReport
    {
        [XmlElement("deprovisionRequest")]
        public DeprovisionRequestInfo RequestInfo
        {
            get
            {
                // When this XML element does not exist, return an instance with a populated
                // DeprovisionPolicies collection instead of returning a null reference. This allows adding an
                // arbitrary deprovision policy that only has a Name and ID set, to DeprovisionPolicies to
                // produce a simple XML hierarchy to only display a policy name, prior to executing the policy.
                if (_requestInfo == null)
                    _requestInfo = new DeprovisionRequestInfo();
                // Because the instance is kept, a serializer reading this property writes a
                // deprovisionRequest element even when none was read in.
                return _requestInfo;
            }
            set { _requestInfo = value; }
        }
        
        [XmlElement("undoDeprovisionRequest")]
        public DeprovisionRequestInfo RollbackInfo
        {
            get
            {
                // See the comment in the 'RequestInfo' property above.
                if (_rollbackInfo == null)
                    _rollbackInfo = new DeprovisionRequestInfo();
                // As with RequestInfo, once this has been read, serialization writes an
                // undoDeprovisionRequest element.
                return _rollbackInfo;
            }
            set { _rollbackInfo = value; }
        }
        
        private DeprovisionRequestInfo _requestInfo;
        private DeprovisionRequestInfo _rollbackInfo;
    }
    [XmlRoot("action", Namespace="urn:schemas-quest-com:ActiveRolesServer")]
    public class DeprovisionAction
    {
        [XmlAttribute("name")]
        public string Name
        {
            get { return (_name); }
            set { _name = value; }
        }
        
        /// <summary>
        /// Action ids are long, while description and parameter ids are int.
        /// </summary>
        [XmlAttribute("id")]
        public long ID
        {
            get { return (_id); }
            set { _id = value; }
        }
        
        [XmlAttribute("resultID")]
        public long ResultID
        {
            get { return (_resultID); }
            set { _resultID = value; }
        }
        
        [XmlAttribute("linkTextID")]
        public long LinktextID
        {
            get { return (_linktextID); }
            set { _linktextID = value; }
        }
        
        [XmlElement("description")]
        public DeprovisionActionDescription Description
        {
            get { return (_description); }
            set { _description = value; }
        }

        /// <summary>
        /// The list has no setter. XmlSerializer fills it by adding each parameter element to the
        /// list the action created, so the list is never null and keeps document order.
        /// </summary>
        [XmlElement("parameter")]
        public List<DeprovisionActionParameter> Parameters
        {
            get { return (_parameters); }
        }

        [XmlElement("list")]
        public List<DeprovisionList> Lists
        {
            get { return (_lists); }
        }

        [XmlElement("modifiedAttribute")]
        public List<string> ModifiedAttributes
        {
            get { return (_modifiedAttributes); }
        }

        /// <summary>
        /// A linear search that returns the first held list whose ID equals id; on no match, list
        /// is null and the result is false.
        /// </summary>
        public bool TryGetList(long id, out DeprovisionList list)
        {
            foreach (DeprovisionList item in _lists)
            {
                if (item.ID == id)
                {
                    list = item;
                    return true;
                }
            }

            list = null;
            return false;
        }
        
        /// <summary>
        /// The id argument, not list.ID, decides the duplicate check. If a held list has ID 5,
        /// AddList(5, x) does nothing and the held list stays, whereas AddList(6, x) appends x.
        /// </summary>
        public void AddList(long id, DeprovisionList list)
        {
            DeprovisionList deprovisionList;
            if (!TryGetList(id, out deprovisionList))
                _lists.Add(list);
        }

        string _name;
        long _id;
        long _resultID;
        long _linktextID;
        DeprovisionActionDescription _description;
		private readonly List<DeprovisionActionParameter> _parameters = new List<DeprovisionActionParameter>();
		private readonly List<DeprovisionList> _lists = new List<DeprovisionList>();
		private readonly List<string> _modifiedAttributes = new List<string>();
    }
    
    [XmlRoot("description", Namespace="urn:schemas-quest-com:ActiveRolesServer")]
    public class DeprovisionActionDescription
    {
        [XmlAttribute("id")]
        public int ID
        {
            get { return (_id); }
            set { _id = value; }
        }
        
        /// <summary>
        /// The element's inner text becomes Text, beside the id attribute.
        /// </summary>
        [XmlText]
        public string Text
        {
            get { return (_text); }
            set { _text = value; }
        }
        
        int _id;
        string _text;
    }
    
    [XmlRoot("parameter", Namespace="urn:schemas-quest-com:ActiveRolesServer")]
    public class DeprovisionActionParameter
    {
        [XmlAttribute("id")]
        public int ID
        {
            get { return (_id); }
            set { _id = value; }
        }
        
        /// <summary>
        /// Link comes from the link attribute, and the element text goes to Text.
        /// </summary>
        [XmlAttribute("link")]
        public string Link
        {
            get { return (_link); }
            set { _link = value; }
        }
        
        [XmlText]
        public string Text
        {
            get { return (_text); }
            set { _text = value; }
        }

        int _id;
        string _link;
        string _text;
    }
}
