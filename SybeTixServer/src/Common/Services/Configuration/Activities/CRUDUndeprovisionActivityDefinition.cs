using System.Linq; 

using SybeTixServer.Requests;
using SybeTixServer.XmlObjects; 



namespace SybeTixServer.Common.Services.Configuration.Activities
{
    /// <summary>
    /// Defines a pseudo-activity to undo the latest deprovisioning of an existing object.
    /// </summary>
    public class CRUDUndeprovisionActivityDefinition : CRUDActivityDefinition, IActivityDefinitionWithTarget
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CRUDUndeprovisionActivityDefinition"/> class.
        /// </summary>
        public CRUDUndeprovisionActivityDefinition()
        {
            // Defaults the target to an empty entity so ToXmlObject never dereferences null.
            this.ActivityTarget = new CRUDEntityDefinition();
        }

        /// <summary>
        /// Defines the object with which to undo deprovisioning.
        /// </summary>
        public CRUDEntityDefinition ActivityTarget
        {
            get;
            set;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CRUDUndeprovisionActivityDefinition"/> class
        /// based on the <see cref="XmlCRUDUndeprovisionActivityDefinition"/> object.
        /// </summary>
        /// <param name="obj">The <see cref="XmlCRUDUndeprovisionActivityDefinition"/> object that provides input to initialize
        /// the instance.</param>
        public CRUDUndeprovisionActivityDefinition(XmlCRUDUndeprovisionActivityDefinition obj)
            : base(obj)
        {
            // A missing ActivityTarget element becomes an empty entity with a null Rule.
            this.ActivityTarget = obj.ActivityTarget != null ? new CRUDEntityDefinition(obj.ActivityTarget) : new CRUDEntityDefinition();
        }

        /// <summary>
        /// Provides a <see cref="XmlCRUDUndeprovisionActivityDefinition"/> object based on the activity definition.
        /// </summary>
        public XmlCRUDUndeprovisionActivityDefinition ToXmlObject()
        {
            var xmlModel = new XmlCRUDUndeprovisionActivityDefinition();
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
        /// Creates an instance of the <see cref="CRUDUndeprovisionActivityDefinition"/> class
        /// by deserializing the specified XML.
        /// </summary>
        /// <param name="xml">The XML string that contains the serialized <see cref="CRUDUndeprovisionActivityDefinition"/>
        /// instance.</param>
        /// <returns>A new instance of the <see cref="CRUDUndeprovisionActivityDefinition"/> class that was deserialized
        /// from the XML string.</returns>
        public static CRUDUndeprovisionActivityDefinition FromXml(string xml)
        {
            // The cast throws InvalidCastException if the XML describes another activity type.
            var xmlModel = (XmlCRUDUndeprovisionActivityDefinition)Request.XmlSerializer.Deserialize(xml);
            return new CRUDUndeprovisionActivityDefinition(xmlModel);
        }
    }
}
