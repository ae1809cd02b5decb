using System.Collections.Generic;
using System.Linq;
using SybeTixServer.Requests;
using SybeTixServer.XmlObjects;

namespace SybeTixServer.Common.Services.Configuration.Activities
{
    /// <summary>
    /// Defines a pseudo-activity to modify an existing object in Active Roles.
    /// </summary>
    public class CRUDUpdateActivityDefinition : CRUDActivityDefinition, IActivityDefinitionWithTarget
    {
        /// <summary>
        /// Defaults keep ActivityTarget and Attributes non-null for ToXmlObject.
        /// </summary>
        public CRUDUpdateActivityDefinition()
        {
            this.ActivityTarget = new CRUDEntityDefinition();
            this.Attributes = new List<CRUDAttributeDefinition>();
        }

        /// <summary>
        /// Identifies the object to modify.
        /// </summary>
        public CRUDEntityDefinition ActivityTarget
        {
            get;
            set;
        }

        /// <summary>
        /// Specifies attributes to change or add to the modified object.
        /// </summary>
        public List<CRUDAttributeDefinition> Attributes
        {
            get;
            set;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CRUDUpdateActivityDefinition"/> class
        /// based on the <see cref="XmlCRUDUpdateActivityDefinition"/> object.
        /// </summary>
        /// <param name="obj">The <see cref="XmlCRUDUpdateActivityDefinition"/> object that provides input to initialize
        /// the instance.</param>
        public CRUDUpdateActivityDefinition(XmlCRUDUpdateActivityDefinition obj)
            : base(obj)
        {
            this.ActivityTarget = obj.ActivityTarget != null ? new CRUDEntityDefinition(obj.ActivityTarget) : new CRUDEntityDefinition();
            // A null Attributes array in the XML object is not handled here and makes Select
            // throw.
            this.Attributes = obj.Attributes.Select(item => CRUDAttributeDefinition.FromXmlObject(item)).ToList();
        }

        /// <summary>
        /// Provides a <see cref="XmlCRUDUpdateActivityDefinition"/> object based on the activity definition.
        /// </summary>
        public XmlCRUDUpdateActivityDefinition ToXmlObject()
        {
            var xmlModel = new XmlCRUDUpdateActivityDefinition();
            xmlModel.ActivityTarget = this.ActivityTarget.ToXmlObject();
            // Throws if Attributes was set to null after construction.
            xmlModel.Attributes = this.Attributes.Select(item => item.ToXmlObject()).ToArray();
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
        /// Creates an instance of the <see cref="CRUDUpdateActivityDefinition"/> class
        /// by deserializing the specified XML.
        /// </summary>
        /// <param name="xml">The XML string that contains the serialized <see cref="CRUDUpdateActivityDefinition"/>
        /// instance.</param>
        /// <returns>A new instance of the <see cref="CRUDUpdateActivityDefinition"/> class that was deserialized
        /// from the XML string.</returns>
        public static CRUDUpdateActivityDefinition FromXml(string xml)
        {
            // The cast throws InvalidCastException if the XML describes another activity type.
            var xmlModel = (XmlCRUDUpdateActivityDefinition)Request.XmlSerializer.Deserialize(xml);
            return new CRUDUpdateActivityDefinition(xmlModel);
        }
    }
}
