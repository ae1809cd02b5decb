/*
 * Describes a deprovision request for one object through identifying XML attributes, free text as
 * element content, an optional userState element and a list of policies. Policies are keyed by
 * ApeGuid. AddPolicyInfo uses that key to refuse duplicates, and GetPolicyInfo uses it to find
 * entries.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace SybeTixServer.Common.Services
{
    [XmlRoot( ElementName = "deprovisionRequest", Namespace = "urn:schemas-quest-com:ActiveRolesServer" )]
    public class DeprovisionRequestInfo
    {
        private readonly List<DeprovisionPolicyInfo> _policies = new List<DeprovisionPolicyInfo>();
        private UserState _userState;

        /// <summary>
        /// Serialized as the text content of the element, mixed with its child elements.
        /// </summary>
        [XmlText]
        public string Information
        {
            get;
            set;
        }

        [XmlAttribute( AttributeName = "dn" )]
        public string DN
        {
            get;
            set;
        }

        [XmlAttribute( AttributeName = "policyDN" )]
        public string PolicyDN
        {
            get;
            set;
        }

        [XmlAttribute( AttributeName = "objectGuid" )]
        public Guid ObjectGuid
        {
            get;
            set;
        }

        [XmlAttribute( AttributeName = "name" )]
        public string Name
        {
            get;
            set;
        }

        [XmlAttribute( AttributeName = "folder" )]
        public string Folder
        {
            get;
            set;
        }

        [XmlAttribute( AttributeName = "objectClass" )]
        public string ObjectClass
        {
            get;
            set;
        }

        [XmlAttribute( AttributeName = "objectClassDisplaySpecifier" )]
        public string ObjectClassDisplaySpecifier
        {
            get;
            set;
        }

        [XmlElement( "deprovisionPolicy" )]
        public List<DeprovisionPolicyInfo> Policies
        {
            get
            {
                return _policies;
            }
        }

        [XmlElement( "userState" )]
        public UserState UserState
        {
            get
            {
                return _userState;
            }
            set
            {
                _userState = value;
            }
        }

        /// <summary>
        /// Returns false and leaves the list unchanged when a policy with the same ApeGuid is
        /// already present. For example, adding two policies that share ApeGuid G keeps only the
        /// first, and the second call returns false.
        /// </summary>
        public bool AddPolicyInfo(
            DeprovisionPolicyInfo policyInfo )
        {
            foreach ( DeprovisionPolicyInfo policy in _policies )
            {
                if ( policy.ApeGuid == policyInfo.ApeGuid )
                {
                    // policy exists so return false
                    return false;
                }
            }

            _policies.Add( policyInfo );
            return true;
        }

        /// <summary>
        /// Returns the first policy whose ApeGuid equals policyGuid, or null when none matches.
        /// </summary>
        public DeprovisionPolicyInfo GetPolicyInfo(
            Guid policyGuid )
        {
            foreach ( DeprovisionPolicyInfo policy in _policies )
            {
                if ( policy.ApeGuid == policyGuid )
                {
                    return policy;
                }
            }

            // policy not found, return null
            return null;
        }

        /// <summary>
        /// Empties only the policy list; the XML attributes, Information and UserState keep their
        /// values.
        /// </summary>
        public void Clear()
        {
            _policies.Clear();
        }
    }
}
