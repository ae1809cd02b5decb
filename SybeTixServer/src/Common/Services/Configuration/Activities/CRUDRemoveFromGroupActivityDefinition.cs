using System.Linq;
using SybeTixServer.Requests;
using SybeTixServer.XmlObjects;

namespace SybeTixServer.Common.Services.Configuration.Activities
{
    /// <summary>
    /// Defines a pseudo-activity to remove an existing object from groups in Active Roles.
    /// </summary>
    public class CRUDRemoveFromGroupActivityDefinition : CRUDGroupManagementActivityDefinition
    {
        /// <summary>
        /// Specifies whether to remove the target object from all groups that it is a member of.
        /// </summary>
        public bool IsRemoveFromAllGroups { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="CRUDRemoveFromGroupActivityDefinition"/> class.
        /// </summary>
        public CRUDRemoveFromGroupActivityDefinition()
            : base()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CRUDRemoveFromGroupActivityDefinition"/> class
        /// based on the <see cref="XmlCRUDRemoveFromGroupActivityDefinition"/> object.
        /// </summary>
        /// <param name="obj">The <see cref="XmlCRUDRemoveFromGroupActivityDefinition"/> object that provides input to initialize
        /// the instance.</param>
        public CRUDRemoveFromGroupActivityDefinition(XmlCRUDRemoveFromGroupActivityDefinition obj)
            : base(obj)
        {
            // This flag is stored alongside Groups; nothing here makes either one ignore the
            // other.
            this.IsRemoveFromAllGroups = obj.IsRemoveFromAllGroups;
        }

        /// <summary>
        /// Provides a <see cref="XmlCRUDRemoveFromGroupActivityDefinition"/> object based on the activity definition.
        /// </summary>
        public XmlCRUDRemoveFromGroupActivityDefinition ToXmlObject()
        {
            var xmlModel = new XmlCRUDRemoveFromGroupActivityDefinition();
            // Setting the flag before or after PutToXmlObject makes no difference, because the
            // base never touches it.
            xmlModel.IsRemoveFromAllGroups = this.IsRemoveFromAllGroups;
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
        /// Creates an instance of the <see cref="CRUDRemoveFromGroupActivityDefinition"/> class
        /// by deserializing the specified XML.
        /// </summary>
        /// <param name="xml">The XML string that contains the serialized <see cref="CRUDRemoveFromGroupActivityDefinition"/>
        /// instance.</param>
        /// <returns>A new instance of the <see cref="CRUDRemoveFromGroupActivityDefinition"/> class that was deserialized
        /// from the XML string.</returns>
        public static CRUDRemoveFromGroupActivityDefinition FromXml(string xml)
        {
            // The cast throws InvalidCastException if the XML describes another activity type.
            var xmlModel = (XmlCRUDRemoveFromGroupActivityDefinition)Request.XmlSerializer.Deserialize(xml);
            return new CRUDRemoveFromGroupActivityDefinition(xmlModel);
        }
    }
}
