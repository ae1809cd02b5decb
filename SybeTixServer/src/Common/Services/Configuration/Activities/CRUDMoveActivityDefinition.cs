using System.Linq;
using SybeTixServer.Requests;
using SybeTixServer.XmlObjects;

namespace SybeTixServer.Common.Services.Configuration.Activities
{
    /// <summary>
    /// Defines a pseudo-activity to move an existing object in Active Roles.
    /// </summary>
    public class CRUDMoveActivityDefinition : CRUDActivityDefinition, IActivityDefinitionWithTarget
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CRUDMoveActivityDefinition"/> class.
        /// </summary>
        public CRUDMoveActivityDefinition()
        {
            // Both entities default to empty so ToXmlObject can convert them without null checks.
            this.ActivityTarget = new CRUDEntityDefinition();
            this.TargetContainer = new CRUDEntityDefinition();
        }

        /// <summary>
        /// Defines the object to move.
        /// </summary>
        public CRUDEntityDefinition ActivityTarget
        {
            get;
            set;
        }

        /// <summary>
        /// Identifies the container to move the object into.
        /// </summary>
        public CRUDEntityDefinition TargetContainer
        {
            get;
            set;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CRUDMoveActivityDefinition"/> class
        /// based on the <see cref="XmlCRUDMoveActivityDefinition"/> object.
        /// </summary>
        /// <param name="obj">The <see cref="XmlCRUDMoveActivityDefinition"/> object that provides input to initialize
        /// the instance.</param>
        public CRUDMoveActivityDefinition(XmlCRUDMoveActivityDefinition obj)
            : base(obj)
        {
            // Each missing entity element becomes an empty entity with a null Rule, independently
            // of the other.
            this.ActivityTarget = obj.ActivityTarget != null ? new CRUDEntityDefinition(obj.ActivityTarget) : new CRUDEntityDefinition();
            this.TargetContainer = obj.TargetContainer != null ? new CRUDEntityDefinition(obj.TargetContainer) : new CRUDEntityDefinition();
        }

        /// <summary>
        /// Provides a <see cref="XmlCRUDMoveActivityDefinition"/> object based on the activity definition.
        /// </summary>
        public XmlCRUDMoveActivityDefinition ToXmlObject()
        {
            var xmlModel = new XmlCRUDMoveActivityDefinition();
            // Throws if either entity was set to null after construction.
            xmlModel.ActivityTarget = this.ActivityTarget.ToXmlObject();
            xmlModel.TargetContainer = this.TargetContainer.ToXmlObject();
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
        /// Creates an instance of the <see cref="CRUDMoveActivityDefinition"/> class 
        /// by deserializing the specified XML.
        /// </summary>
        /// <param name="xml">The XML string that contains the serialized <see cref="CRUDMoveActivityDefinition"/>
        /// instance.</param>
        /// <returns>A new instance of the <see cref="CRUDMoveActivityDefinition"/> class that was deserialized
        /// from the XML string.</returns>
        public static CRUDMoveActivityDefinition FromXml(string xml)
        {
            // The cast throws InvalidCastException if the XML describes another activity type.
            var xmlModel = (XmlCRUDMoveActivityDefinition)Request.XmlSerializer.Deserialize(xml);
            return new CRUDMoveActivityDefinition(xmlModel);
        }
    }
}
