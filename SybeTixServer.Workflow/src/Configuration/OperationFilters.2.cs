using System;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace SybeTixServer.Common.Services.Configuration
{
    /// <summary>
    /// Represents a filter used for applying the Any Operation.
    /// </summary>
    [XmlType("AnyOperation")]
    public class AnyOperationFilter : OperationFilter, IOperationFilterObjectClass
    {
        public AnyOperationFilter()
            : base()
        {
        }

        /// <summary>
        /// Gets or sets the types of objects targeted by the filter.
        /// </summary>
        [XmlAttribute("objectClass")]
        public string ObjectClass
        {
            get { return _objectClass; }
            // Null is rejected, so _objectClass is never null; IsValid then only needs to rule out
            // the empty default.
            set { ExceptionHelpers.ThrowIfNull(value); _objectClass = value; }
        }

        public override string OperationType
        {
            get { return "AnyOperation"; }
        }

        public override bool IsValid()
        {
            // Any non-empty class is accepted; the value is not checked against known classes.
            return (_objectClass != string.Empty);
        }

        private string _objectClass = string.Empty; // empty string means no object class has been selected
    }

    /// <summary>
    /// Represents an approval rule used for workflow task configuration.
    /// </summary>
    public class ApprovalRule
    {
        private Guid _guid = Guid.Empty; // this GUID uniquely identifies the approval rule since it may be stored externally (that is, outside of ARSW)
        private string _name = ErrorStrings.NewApprovalRuleName; // this is the name of the approval rule as it is seen by the administrator
        private string _description = string.Empty; // this description is optional
        private readonly InitiatorAndScopeFilterCollection _initiatorsAndScopes = new InitiatorAndScopeFilterCollection();
        private readonly ParticipantSelectionRuleCollection _approvers = new ParticipantSelectionRuleCollection();
        private readonly NotificationConfigurationCollection _notifications = new NotificationConfigurationCollection();
        private Guid? _mailConfiguration = null; // tells which mailbox should be used when requesting e-mail-based approval
        private OperationFilter _operation;
        private string _webInterfaceUrl; // tells which new web interface URL should be used in notifications

        // All the collection properties are read-only.
        // They are assumed to have been initialized with objects within the parameterless constructor.
        // Therefore, no explicit check is done to prevent null dereference.
        [XmlAttribute("guid")]
        public System.Guid Guid
        {
            get { return _guid; }
            set { _guid= value; }
        }

        [XmlAttribute("name")]
        public string Name
        {
            get { return (_name); }
            set
            {
                // Null or empty is rejected, so Name always holds text.
                ExceptionHelpers.ThrowIfNullOrEmpty(value);
                _name = value;
            }
        }

        [XmlAttribute("description")]
        public string Description
        {
            get { return (_description); }
            set
            {
                ExceptionHelpers.ThrowIfNull(value);
                _description = value;
            }
        }

        public OperationFilter Operation
        {
            get { return _operation; }
            set { _operation = value; }
        }

        /// <summary>
        /// Get-only: XmlSerializer adds deserialized entries into these existing instances through
        /// their Add methods.
        /// </summary>
        public InitiatorAndScopeFilterCollection InitiatorsAndScopes
        {
            get { return _initiatorsAndScopes; }
        }

        public ParticipantSelectionRuleCollection Approvers
        {
            get { return _approvers; }
        }
        
        /// <summary>
        /// Optional; IsValid does not look at it, and null leaves the element out of the XML.
        /// </summary>
        public AdvancedConditionOperationFilter AdvancedConditions
        {
            get { return _advancedConditions; }
            set { _advancedConditions = value; }
        }
        private AdvancedConditionOperationFilter _advancedConditions;

        // Allows for passing null to the property using the XML serializer.
        // One should also check for null when using the GUID string property setter.
        [XmlIgnore]
        public Guid? MailConfiguration
        {
            get { return _mailConfiguration; }
            set { _mailConfiguration = value; }
        }

        [XmlAttribute("mailConfiguration")]
        public string MailConfigurationGuidString
        {
            get { return _mailConfiguration.HasValue ? _mailConfiguration.Value.ToString() : null; }
            // Bridges the nullable GUID to an attribute. Null maps to an absent attribute, and a
            // string that is not a GUID makes new Guid throw, failing deserialization.
            set { _mailConfiguration = (value != null) ? new Guid(value) : (Guid?)null; }
        }

        [XmlAttribute("webInterfaceUrl")]
        public string WebInterfaceUrl
        {
            get { return _webInterfaceUrl; }
            set { _webInterfaceUrl = value; }
        }

        public NotificationConfigurationCollection Notifications
        {
            get { return _notifications; }
        }

        /// <summary>
        /// Checks only the identity, the name and that an operation exists; the operation's own
        /// IsValid, the approvers and the notifications are not examined.
        /// </summary>
        public bool IsValid()
        {
            if (_guid == Guid.Empty)
                return false;
            if (_name == string.Empty)
                return false;
            if (_operation == null)
                return false;
            return true;
        }

        public string ToXml()
        {
            StringBuilder result = new StringBuilder();
            // Output is indented and starts directly at the root element, with no XML declaration.
            XmlWriterSettings settings = new XmlWriterSettings();
            {
                settings.Indent = true;
                settings.OmitXmlDeclaration = true;
            }

            // The writer must be disposed before the builder is read, because disposing flushes
            // buffered output into it.
            using (XmlWriter writer = XmlWriter.Create(result, settings))
            {
                ToXml(writer);
            }

            return (result.ToString());
        }

        public void ToXml(XmlWriter destination)
        {
            _serializer.Serialize(destination, this);
        }

        public static ApprovalRule FromXml(XmlReader source)
        {
            // The reader must be positioned at an ApprovalRule root element; XmlSerializer throws
            // InvalidOperationException otherwise.
            return (ApprovalRule)_serializer.Deserialize(source);
        }

        public static ApprovalRule FromXml(string xml)
        {
            using (System.IO.StringReader xmlStringReader = new System.IO.StringReader(xml))
            {
                using (XmlReader reader = XmlReader.Create(xmlStringReader))
                {
                    return FromXml(reader);
                }
            }
        }

        // XML serializer is used to serialize objects of this class
        private static XmlSerializer _serializer = new XmlSerializer(typeof(ApprovalRule));
    }

    /// <summary>
    /// Represents a filter used for applying the Create Object operation
    /// </summary>
    [XmlType("CreateObject")]
    public class CreateObjectOperationFilter : OperationFilter, IOperationFilterObjectClass, IOperationFilterAttributeNames
    {
        public CreateObjectOperationFilter()
            : base()
        {
        }

        public CreateObjectOperationFilter(string objectClass)
        {
            // Goes through the property setter, so a null class is rejected; an empty one is
            // stored and leaves the filter invalid.
            ObjectClass = objectClass;
        }

        /// <summary>
        /// Gets or sets the type of objects targeted by the filter.
        /// </summary>
        [XmlAttribute("objectClass")]
        public string ObjectClass
        {
            get { return _objectClass; }
            set { ExceptionHelpers.ThrowIfNull(value); _objectClass = value; }
        }

        /// <summary>
        /// Get-only; filled in place by the caller or by XmlSerializer.
        /// </summary>
        public AttributeNameCollection AttributeNames
        {
            get { return _attributes; }
        }

        public override string OperationType
        {
            get { return "CreateObject"; }
        }

        public override bool IsValid()
        {
            return (_objectClass != string.Empty);
        }

        private string _objectClass = string.Empty; // empty string means no object class has been selected
        private readonly AttributeNameCollection _attributes = new AttributeNameCollection();
    }
}
