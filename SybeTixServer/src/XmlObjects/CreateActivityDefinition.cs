/*
 * Gives XmlSerializer root types for single CRUD activities (create, delete, deprovision,
 * undeprovision, move, update, add to group, remove from group), each with its own root element
 * name in the same namespace. All of them extend XmlCRUDActivityDefinition, so each shares the
 * name, description and settings. Objects and containers are referenced through
 * XmlCRUDEntityDefinition token rules. Attribute changes nest as attribute, value and token
 * sequence. Delete, Deprovision and Undeprovision declare their own ActivityTarget rather than
 * deriving from XmlCRUDActivityWithTargetDefinition, so code typed to that base covers only Move,
 * Update and the group activities.
 */
using System;
using System.Xml.Serialization;
using SybeTixServer.Common.Services;

namespace SybeTixServer.XmlObjects
{
    [XmlRoot("CreateActivityDefinition", Namespace = "urn:schemas-quest-com:ActiveRolesServer")]
    public class XmlCRUDCreateActivityDefinition : XmlCRUDActivityDefinition
    {
        /// <summary>
        /// A token sequence inside an ObjectName wrapper element, with item element names left to
        /// serializer defaults.
        /// </summary>
        [XmlArray("ObjectName")]
        public SybeTixServer.ArsToken[] ObjectName;


        [XmlAttribute("objectClass")]
        public string ObjectClass;


        [XmlElement("ParentContainer")]
        public XmlCRUDEntityDefinition ParentContainer;


        [XmlArray("Attributes")]
        [XmlArrayItem("Attribute")]
        public XmlCRUDAttributeDefinition[] Attributes;


        /// <summary>
        /// If GroupOptions is absent this field stays null. The Global/Security defaults of
        /// CreateGroupOptionsDefinition apply only when the element exists.
        /// </summary>
        [XmlElement("GroupOptions")]
        public CreateGroupOptionsDefinition GroupOptions;
    }


    public class XmlCRUDAttributeDefinition
    {
        [XmlAttribute("name")]
        public string Name;


        /// <summary>
        /// Parsed as an ArsAttributeOperation enum. A value that matches no member makes
        /// XmlSerializer fail the whole read.
        /// </summary>
        [XmlAttribute("operation")]
        public ArsAttributeOperation Operation;


        /// <summary>
        /// Each Value item is an XmlCRUDAttributeValueDefinition whose own member is also an array
        /// named Value. One value therefore reads as Values &gt; Value &gt; Value &gt; tokens.
        /// </summary>
        [XmlArray("Values")]
        [XmlArrayItem("Value")]
        public XmlCRUDAttributeValueDefinition[] Values;
    }


    public class XmlCRUDAttributeValueDefinition
    {
        [XmlArray("Value")]
        public SybeTixServer.ArsToken[] Value;
    }


    /// <summary>
    /// Shared base for activities whose object is named in an ActivityTarget element; Move, Update
    /// and the group-management types derive from it.
    /// </summary>
    public class XmlCRUDActivityWithTargetDefinition : XmlCRUDActivityDefinition
    {
        [XmlElement("ActivityTarget")]
        public XmlCRUDEntityDefinition ActivityTarget;
    }


    [XmlRoot("DeleteActivityDefinition", Namespace = "urn:schemas-quest-com:ActiveRolesServer")]
    public class XmlCRUDDeleteActivityDefinition : XmlCRUDActivityDefinition
    {
        [XmlElement("ActivityTarget")]
        public XmlCRUDEntityDefinition ActivityTarget;
    }


    [XmlRoot("DeprovisionActivityDefinition", Namespace = "urn:schemas-quest-com:ActiveRolesServer")]
    public class XmlCRUDDeprovisionActivityDefinition : XmlCRUDActivityDefinition
    {
        [XmlElement("ActivityTarget")]
        public XmlCRUDEntityDefinition ActivityTarget;
    }


    [XmlRoot("UndeprovisionActivityDefinition", Namespace = "urn:schemas-quest-com:ActiveRolesServer")]
    public class XmlCRUDUndeprovisionActivityDefinition : XmlCRUDActivityDefinition
    {
        [XmlElement("ActivityTarget")]
        public XmlCRUDEntityDefinition ActivityTarget;
    }


    [XmlRoot("MoveActivityDefinition", Namespace = "urn:schemas-quest-com:ActiveRolesServer")]
    public class XmlCRUDMoveActivityDefinition : XmlCRUDActivityWithTargetDefinition
    {
        [XmlElement("TargetContainer")]
        public XmlCRUDEntityDefinition TargetContainer;
    }


    [XmlRoot("UpdateActivityDefinition", Namespace = "urn:schemas-quest-com:ActiveRolesServer")]
    public class XmlCRUDUpdateActivityDefinition : XmlCRUDActivityWithTargetDefinition
    {
        [XmlArray("Attributes")]
        [XmlArrayItem("Attribute")]
        public XmlCRUDAttributeDefinition[] Attributes;
    }


    /// <summary>
    /// Abstract, so it is never a document root itself. The Groups list lets both group activities
    /// name several groups by token rule.
    /// </summary>
    public abstract class XmlCRUDGroupManagementActivityDefinition : XmlCRUDActivityWithTargetDefinition
    {
        [XmlArray("Groups")]
        [XmlArrayItem("Group")]
        public XmlCRUDEntityDefinition[] Groups;
    }


    [XmlRoot("AddToGroupActivityDefinition", Namespace = "urn:schemas-quest-com:ActiveRolesServer")]
    public class XmlCRUDAddToGroupActivityDefinition : XmlCRUDGroupManagementActivityDefinition
    {
    }


    [XmlRoot("RemoveFromGroupActivityDefinition", Namespace = "urn:schemas-quest-com:ActiveRolesServer")]
    public class XmlCRUDRemoveFromGroupActivityDefinition : XmlCRUDGroupManagementActivityDefinition
    {
        /// <summary>
        /// Missing from the XML, this reads as false.
        /// </summary>
        [XmlAttribute("IsRemoveFromAllGroups")]
        public bool IsRemoveFromAllGroups { get; set;}
    }
}
