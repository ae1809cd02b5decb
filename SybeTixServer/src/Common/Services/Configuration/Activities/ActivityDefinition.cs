using System.Xml.Serialization;

namespace SybeTixServer.Common.Services.Configuration.Activities
{
    /// <summary>
    /// Serves as a basis for defining a custom activity.
    /// </summary>
    [XmlRoot("ActivityDefinition", Namespace = "urn:schemas-quest-com:ActiveRolesServer")]
    public abstract class ActivityDefinition
    {
        /// <summary>
        /// Describes the activity (optional).
        /// </summary>
        [XmlElement("Description")]
        public string Description { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ActivityDefinition"/> class.
        /// </summary>
        protected ActivityDefinition()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ActivityDefinition"/> class as a copy of another instance.
        /// </summary>
        /// <param name="definition">The other instance to copy.</param>
        protected ActivityDefinition(ActivityDefinition definition)
        {
            // Shallow copy: only Description is copied here; derived classes copy their own
            // members.
            Description = definition.Description;
        }

        /// <summary>
        /// Returns an XML string that specifies the activity.
        /// </summary>
        /// <returns>An XML string that represents the activity.</returns>
        public abstract string ToXml();
    }
}
