using System;
using System.Xml;
using System.Xml.Serialization;

namespace SybeTixServer.Common.Services.Configuration
{
    /// <summary>
    /// Represents a filter used for applying the Delete Object operation.
    /// </summary>
    [XmlType("DeleteObject")]
    public class DeleteObjectOperationFilter : OperationFilter, IOperationFilterObjectClass
    {
        public DeleteObjectOperationFilter()
            : base()
        {
        }

        public DeleteObjectOperationFilter(string objectClass)
        {
            // Uses the setter, so null is rejected; empty is accepted but makes IsValid false.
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

        public override string OperationType
        {
            get { return "DeleteObject"; }
        }

        public override bool IsValid()
        {
            return (_objectClass != string.Empty);
        }

        private string _objectClass = string.Empty; // empty string means no object class has been selected
    }

    /// <summary>
    /// Represents a filter used for applying the Modify Object operation
    /// </summary>
    [XmlType("ModifyObject")]
    public class ModifyObjectOperationFilter : OperationFilter, IOperationFilterObjectClass, IOperationFilterAttributeNames
    {
        public ModifyObjectOperationFilter()
            : base()
        {
        }

        public ModifyObjectOperationFilter(string objectClass)
        {
            // Same rule as the other object-class constructors: null is rejected, and empty is
            // allowed but invalid.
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

        public AttributeNameCollection AttributeNames
        {
            // Get-only; XmlSerializer fills the existing instance.
            get { return _attributeNames; }
        }

        public override string OperationType
        {
            get { return "ModifyObject"; }
        }

        public override bool IsValid()
        {
            // An empty class means none selected; the attribute names collection does not affect
            // validity.
            return (_objectClass != string.Empty);
        }

        private string _objectClass = string.Empty; // empty string means no object class has been selected
        private readonly AttributeNameCollection _attributeNames = new AttributeNameCollection();
    }

    /// <summary>
    /// Represents a filter used for applying the Move Object operation.
    /// </summary>
    [XmlType("MoveObject")]
    public class MoveObjectOperationFilter : OperationFilter, IOperationFilterObjectClass
    {
        public MoveObjectOperationFilter()
            : base()
        {
        }

        public MoveObjectOperationFilter(string objectClass)
        {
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

        public override string OperationType
        {
            get { return "MoveObject"; }
        }

        public override bool IsValid()
        {
            return (_objectClass != string.Empty);
        }

        private string _objectClass = string.Empty; // empty string means no object class has been selected
    }

    /// <summary>
    /// Represents a filter used for applying the User Deprovisioning operation.
    /// </summary>
    [XmlType("DeprovisionUser")]
    public class UserDeprovisioningOperationFilter : OperationFilter, IOperationFilterObjectClass
    {
        /// <summary>
        /// There is no class-taking constructor; ObjectClass is set through the property or from
        /// XML.
        /// </summary>
        public UserDeprovisioningOperationFilter()
            : base()
        {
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

        public override string OperationType
        {
            get { return "UserDeprovisioning"; }
        }

        public override bool IsValid()
        {
            // Ordinal, case-sensitive match against exactly two classes; any other value,
            // including empty, is invalid.
            return ((_objectClass == "user") || (_objectClass == "inetOrgPerson"));
        }

        /// <summary>
        /// Defaults to "user", so unlike the other filters a newly created instance is already
        /// valid.
        /// </summary>
        private string _objectClass = "user";
    }

    /// <summary>
    /// Exception thrown in case of errors that occur during manipulations with workflow task.
    /// </summary>
    [SerializableAttribute]
    public class WorkflowTaskConfigurationException : ApplicationException
    {
        public WorkflowTaskConfigurationException()
        {
        }

        public WorkflowTaskConfigurationException(string message)
            : base(message)
        {
        }

        public WorkflowTaskConfigurationException(string message, Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// Serialization constructor required for a [Serializable] exception to be rebuilt when it
        /// crosses a serialization boundary; without it, deserializing the exception fails.
        /// </summary>
        protected WorkflowTaskConfigurationException(System.Runtime.Serialization.SerializationInfo info,
            System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
        }
    }
}
