using System.Collections.Generic;
using System.Linq;
using SybeTixServer.Requests;
using SybeTixServer.XmlObjects;

namespace SybeTixServer.Common.Services.Configuration.Activities
{
    /// <summary>
    /// Defines a pseudo-activity to create a new object in Active Roles.
    /// </summary>
    public class CRUDCreateActivityDefinition : CRUDActivityDefinition
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CRUDCreateActivityDefinition"/> class.
        /// </summary>
        public CRUDCreateActivityDefinition()
        {
            // Defaults keep every reference property non-null so ToXmlObject can dereference them
            // without checks.
            this.ParentContainer = new CRUDEntityDefinition();
            this.Attributes = new List<CRUDAttributeDefinition>();
            this.GroupOptions = new CreateGroupOptionsDefinition();
        }

        /// <summary>
        /// Sets the Name of the object being created.
        /// </summary>
        public ArsToken[] ObjectName
        {
            get;
            set;
        }

        /// <summary>
        /// Contains the schema class for the new object.
        /// </summary>
        public string ObjectClass
        {
            get;
            set;
        }

        /// <summary>
        /// Identifies the container to create the new object in.
        /// </summary>
        public CRUDEntityDefinition ParentContainer
        {
            get;
            set;
        }

        /// <summary>
        /// Specifies attributes to assign or add to the new object.
        /// </summary>
        public List<CRUDAttributeDefinition> Attributes
        {
            get;
            set;
        }

        /// <summary>
        /// Specifies group settings for the new object.
        /// </summary>
        public CreateGroupOptionsDefinition GroupOptions
        {
            get;
            set;
        }


        /// <summary>
        /// Initializes a new instance of the <see cref="CRUDCreateActivityDefinition"/> class
        /// based on the <see cref="XmlCRUDCreateActivityDefinition"/> object.
        /// </summary>
        /// <param name="obj">The <see cref="XmlCRUDCreateActivityDefinition"/> object that provides input to initialize
        /// the instance.</param>
        public CRUDCreateActivityDefinition(XmlCRUDCreateActivityDefinition obj)
            : base(obj)
        {
            this.ObjectName = obj.ObjectName;
            this.ObjectClass = obj.ObjectClass;
            // A missing ParentContainer becomes an empty entity with a null Rule rather than null.
            this.ParentContainer = obj.ParentContainer != null ? new CRUDEntityDefinition(obj.ParentContainer) : new CRUDEntityDefinition();
            // Like ParentContainer, a null Attributes array in the XML object is handled and
            // becomes an empty list.
            this.Attributes = obj.Attributes != null ? obj.Attributes.Select(item => CRUDAttributeDefinition.FromXmlObject(item)).ToList() : new List<CRUDAttributeDefinition>();
            // GroupOptions is taken by reference, not copied.
            this.GroupOptions = obj.GroupOptions ?? new CreateGroupOptionsDefinition();
        }

        /// <summary>
        /// Provides a <see cref="XmlCRUDCreateActivityDefinition"/> object based on the activity definition.
        /// </summary>
        public XmlCRUDCreateActivityDefinition ToXmlObject()
        {
            var xmlModel = new XmlCRUDCreateActivityDefinition();
            PutToXmlObject(xmlModel);
            xmlModel.ObjectName = this.ObjectName;
            xmlModel.ObjectClass = this.ObjectClass;
            // Throws if ParentContainer was set to null after construction.
            xmlModel.ParentContainer = this.ParentContainer.ToXmlObject();
            // Throws if Attributes was set to null after construction.
            xmlModel.Attributes = this.Attributes.Select(item => item.ToXmlObject()).ToArray();
            xmlModel.GroupOptions = this.GroupOptions;
            return xmlModel;
        }

        /// <summary>
        /// Returns an XML string that specifies the activity.
        /// </summary>
        /// <returns>An XML string that represents the activity.</returns>
        public override string ToXml()
        {
            // The XML object, not this class, defines the serialized element names.
            return Request.XmlSerializer.Serialize(ToXmlObject());
        }

        /// <summary>
        /// Creates an instance of the <see cref="CRUDCreateActivityDefinition"/> class
        /// by deserializing the specified XML.
        /// </summary>
        /// <param name="xml">The XML string that contains the serialized <see cref="CRUDCreateActivityDefinition"/>
        /// instance.</param>
        /// <returns>A new instance of the <see cref="CRUDCreateActivityDefinition"/> class that was deserialized
        /// from the XML string.</returns>
        public static CRUDCreateActivityDefinition FromXml(string xml)
        {
            // The cast throws InvalidCastException if the XML holds a different activity type.
            var xmlModel = (XmlCRUDCreateActivityDefinition)Request.XmlSerializer.Deserialize(xml);
            return new CRUDCreateActivityDefinition(xmlModel);
        }
    }
}
