/*
 * Describes one policy as XML attributes plus a list of action elements. Callers can look up
 * actions by ID and add them without repeating an ID. AddAction relies on TryGetAction, which
 * scans the list in order.
 */
using System;
using System.Collections.Generic;

using System.Xml.Serialization;

namespace SybeTixServer.Common.Services
{
    [XmlRoot( ElementName = "deprovisionPolicy", Namespace = "urn:schemas-quest-com:ActiveRolesServer" )]
    public class DeprovisionPolicyInfo
    {
        private readonly List<DeprovisionAction> _actions = new List<DeprovisionAction>();

        [XmlAttribute( AttributeName = "name" )]
        public string Name
        {
            get;
            set;
        }

        [XmlAttribute( AttributeName = "id" )]
        public long ID
        {
            get;
            set;
        }

        [XmlAttribute( AttributeName = "typeID" )]
        public long TypeID
        {
            get;
            set;
        }

        [XmlAttribute( AttributeName = "apeGuid" )]
        public Guid ApeGuid
        {
            get;
            set;
        }

        [XmlAttribute( AttributeName = "apoGuid" )]
        public Guid ApoGuid
        {
            get;
            set;
        }

        [XmlAttribute( AttributeName = "apoName" )]
        public string ApoName
        {
            get;
            set;
        }

        /// <summary>
        /// Inside this class the name DateTime refers to this string property, which is why
        /// ModifiedTime spells out System.DateTime.
        /// </summary>
        [XmlAttribute( AttributeName = "dateTime" )]
        public string DateTime
        {
            get;
            set;
        }

        [XmlAttribute( AttributeName = "modifiedTime" )]
        public System.DateTime ModifiedTime
        {
            get;
            set;
        }


        [XmlElement( "action" )]
        public List<DeprovisionAction> Actions
        {
            get
            {
                return _actions;
            }
        }

        /// <summary>
        /// Linear scan in which the first match in list order wins. When false is returned, action
        /// is null.
        /// </summary>
        public bool TryGetAction
        (
            long id,
            out DeprovisionAction action
        )
        {
            foreach( DeprovisionAction dpa in _actions )
            {
                if ( dpa.ID == id )
                {
                    action = dpa;
                    return true;
                }
            }

            action = null;
            return false;
        }

        /// <summary>
        /// The duplicate check compares existing action IDs with the id argument, not with
        /// action.ID. If any action already has that id, nothing is added and no error is raised.
        /// </summary>
        public void AddAction(
        long id,
        DeprovisionAction action)
        {
            DeprovisionAction ignore;

            if ( !TryGetAction(id, out ignore) )
            {
                _actions.Add(action);
            }
        }
    }
}
