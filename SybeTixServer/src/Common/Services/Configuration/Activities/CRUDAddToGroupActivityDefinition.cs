using System.Linq;
using SybeTixServer.Requests;
using SybeTixServer.XmlObjects;

namespace SybeTixServer.Common.Services.Configuration.Activities
{
    /// <summary>
    /// Defines a pseudo-activity to add an existing object to groups in Active Roles.
    /// </summary>
    public class CRUDAddToGroupActivityDefinition : CRUDGroupManagementActivityDefinition
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CRUDAddToGroupActivityDefinition"/> class.
        /// </summary>
        public CRUDAddToGroupActivityDefinition()
            : base()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CRUDAddToGroupActivityDefinition"/> class
        /// based on the <see cref="XmlCRUDAddToGroupActivityDefinition"/> object.
        /// </summary>
        /// <param name="obj">The <see cref="XmlCRUDAddToGroupActivityDefinition"/> object that provides input to initialize
        /// the instance.</param>
        public CRUDAddToGroupActivityDefinition(XmlCRUDAddToGroupActivityDefinition obj)
            : base(obj)
        {
        }

        /// <summary>
        /// Provides a <see cref="XmlCRUDAddToGroupActivityDefinition"/> object based on the activity definition.
        /// </summary>
        public XmlCRUDAddToGroupActivityDefinition ToXmlObject()
        {
            // All state, including target and groups, is written by the group management base.
            var xmlModel = new XmlCRUDAddToGroupActivityDefinition();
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
        /// Creates an instance of the <see cref="CRUDAddToGroupActivityDefinition"/> class
        /// by deserializing the specified XML.
        /// </summary>
        /// <param name="xml">The XML string that contains the serialized <see cref="CRUDAddToGroupActivityDefinition"/>
        /// instance.</param>
        /// <returns>A new instance of the <see cref="CRUDAddToGroupActivityDefinition"/> class that was deserialized
        /// from the XML string.</returns>
        public static CRUDAddToGroupActivityDefinition FromXml(string xml)
        {
            // The cast throws InvalidCastException if the XML describes another activity type.
            var xmlModel = (XmlCRUDAddToGroupActivityDefinition)Request.XmlSerializer.Deserialize(xml);
            return new CRUDAddToGroupActivityDefinition(xmlModel);
        }
    }
}
