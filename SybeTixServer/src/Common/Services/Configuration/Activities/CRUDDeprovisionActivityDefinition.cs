using System.Linq; 

using SybeTixServer.Requests;
using SybeTixServer.XmlObjects; 



namespace SybeTixServer.Common.Services.Configuration.Activities
{
    /// <summary>
    /// Defines a pseudo-activity to deprovision an existing object.
    /// </summary>
    public class CRUDDeprovisionActivityDefinition : CRUDActivityDefinition, IActivityDefinitionWithTarget
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CRUDDeprovisionActivityDefinition"/> class.
        /// </summary>
        public CRUDDeprovisionActivityDefinition()
        {
            // Defaults the target to an empty entity so ToXmlObject never dereferences null.
            this.ActivityTarget = new CRUDEntityDefinition();
        }

        /// <summary>
        /// Defines the object to deprovision.
        /// </summary>
        public CRUDEntityDefinition ActivityTarget
        {
            get;
            set;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CRUDDeprovisionActivityDefinition"/> class
        /// based on the <see cref="XmlCRUDDeprovisionActivityDefinition"/> object.
        /// </summary>
        /// <param name="obj">The <see cref="XmlCRUDDeprovisionActivityDefinition"/> object that provides input to initialize
        /// the instance.</param>
        public CRUDDeprovisionActivityDefinition(XmlCRUDDeprovisionActivityDefinition obj)
            : base(obj)
        {
            // A missing ActivityTarget element becomes an empty entity with a null Rule.
            this.ActivityTarget = obj.ActivityTarget != null ? new CRUDEntityDefinition(obj.ActivityTarget) : new CRUDEntityDefinition();
        }

        /// <summary>
        /// Provides a <see cref="XmlCRUDDeprovisionActivityDefinition"/> object based on the activity definition.
        /// </summary>
        public XmlCRUDDeprovisionActivityDefinition ToXmlObject()
        {
            var xmlModel = new XmlCRUDDeprovisionActivityDefinition();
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
        /// Creates an instance of the <see cref="CRUDDeprovisionActivityDefinition"/> class
        /// by deserializing the specified XML.
        /// </summary>
        /// <param name="xml">The XML string that contains the serialized <see cref="CRUDDeprovisionActivityDefinition"/>
        /// instance.</param>
        /// <returns>A new instance of the <see cref="CRUDDeprovisionActivityDefinition"/> class that was deserialized
        /// from the XML string.</returns>
        public static CRUDDeprovisionActivityDefinition FromXml(string xml)
        {
            // The cast throws InvalidCastException if the XML describes another activity type.
            var xmlModel = (XmlCRUDDeprovisionActivityDefinition)Request.XmlSerializer.Deserialize(xml);
            return new CRUDDeprovisionActivityDefinition(xmlModel);
        }
    }
}
