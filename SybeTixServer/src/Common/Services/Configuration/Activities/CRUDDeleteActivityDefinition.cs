using System.Linq;
using SybeTixServer.Requests;
using SybeTixServer.XmlObjects;

namespace SybeTixServer.Common.Services.Configuration.Activities
{
    /// <summary>
    /// Defines a pseudo-activity to delete an existing object from Active Roles.
    /// </summary>
    public class CRUDDeleteActivityDefinition : CRUDActivityDefinition, IActivityDefinitionWithTarget
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CRUDDeleteActivityDefinition"/> class.
        /// </summary>
        public CRUDDeleteActivityDefinition()
        {
            // Defaults the target to an empty entity so ToXmlObject never dereferences null.
            this.ActivityTarget = new CRUDEntityDefinition();
        }

        /// <summary>
        /// Defines the object to delete.
        /// </summary>
        public CRUDEntityDefinition ActivityTarget
        {
            get;
            set;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CRUDDeleteActivityDefinition"/> class
        /// based on the <see cref="XmlCRUDDeleteActivityDefinition"/> object.
        /// </summary>
        /// <param name="obj">The <see cref="XmlCRUDDeleteActivityDefinition"/> object that provides input to initialize
        /// the instance.</param>
        public CRUDDeleteActivityDefinition(XmlCRUDDeleteActivityDefinition obj)
            : base(obj)
        {
            // A missing ActivityTarget element becomes an empty entity with a null Rule.
            this.ActivityTarget = obj.ActivityTarget != null ? new CRUDEntityDefinition(obj.ActivityTarget) : new CRUDEntityDefinition();
        }

        /// <summary>
        /// Provides a <see cref="XmlCRUDDeleteActivityDefinition"/> object based on the activity definition.
        /// </summary>
        public XmlCRUDDeleteActivityDefinition ToXmlObject()
        {
            var xmlModel = new XmlCRUDDeleteActivityDefinition();
            // Throws if ActivityTarget was set to null after construction.
            xmlModel.ActivityTarget = this.ActivityTarget.ToXmlObject();
            PutToXmlObject(xmlModel);
            return xmlModel;
        }

        /// <summary>
        /// Returns an XML string that specifies the activity.
        /// </summary>
        /// <returns>An XML string that represents the activity.</returns>
        public override string ToXml()
        {
            return Request.XmlSerializer.Serialize(ToXmlObject());
        }

        /// <summary>
        /// Creates an instance of the <see cref="CRUDDeleteActivityDefinition"/> class
        /// by deserializing the specified XML.
        /// </summary>
        /// <param name="xml">The XML string that contains the serialized <see cref="CRUDDeleteActivityDefinition"/>
        /// instance.</param>
        /// <returns>A new instance of the <see cref="CRUDDeleteActivityDefinition"/> class that was deserialized
        /// from the XML string.</returns>
        public static CRUDDeleteActivityDefinition FromXml(string xml)
        {
            // The cast throws InvalidCastException if the XML describes another activity type.
            var xmlModel = (XmlCRUDDeleteActivityDefinition)Request.XmlSerializer.Deserialize(xml);
            return new CRUDDeleteActivityDefinition(xmlModel);
        }
    }
}
