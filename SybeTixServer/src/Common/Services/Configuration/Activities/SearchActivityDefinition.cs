using System.Linq;
using SybeTixServer.Requests;
using SybeTixServer.XmlObjects;

namespace SybeTixServer.Common.Services.Configuration.Activities
{
    /// <summary>
    /// Defines a pseudo-activity to search objects in Active Roles.
    /// </summary>
    public class SearchActivityDefinition : ActivityDefinition
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SearchActivityDefinition"/> class.
        /// </summary>
        public SearchActivityDefinition()
        {
            // Both option objects default to non-null instances.
            this.AdditionalParameters = new SearchActivityAdditionalParameters();
            this.ScopeAndFilter = new XmlSearchActivityOptions();
        }

        public XmlSearchActivityOptions ScopeAndFilter
        {
            get;
            set;
        }

        /// <summary>
        /// Set of additional optional parameters to be passed to search activity.
        /// </summary>
        public SearchActivityAdditionalParameters AdditionalParameters
        {
            get;
            set;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SearchActivityDefinition"/> class
        /// based on the <see cref="XmlSearchActivityDefinition"/> object.
        /// </summary>
        /// <param name="obj">The <see cref="XmlSearchActivityDefinition"/> object that provides input to initialize
        /// the instance.</param>
        private SearchActivityDefinition(XmlSearchActivityDefinition obj)
        {
            this.Description = obj.Description;
            // ScopeAndFilter is already the XML type and is shared by reference in both
            // directions.
            this.ScopeAndFilter = obj.ScopeAndFilter;
            // A missing AdditionalParameters element becomes defaults, and a present one is copied
            // rather than shared.
            this.AdditionalParameters = obj.AdditionalParameters != null ? new SearchActivityAdditionalParameters(obj.AdditionalParameters) : new SearchActivityAdditionalParameters();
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
        /// Creates an instance of the <see cref="SearchActivityDefinition"/> class
        /// by deserializing the specified XML.
        /// </summary>
        /// <param name="xml">The XML string that contains the serialized <see cref="SearchActivityDefinition"/>
        /// instance.</param>
        /// <returns>A new instance of the <see cref="SearchActivityDefinition"/> class that was deserialized
        /// from the XML string.</returns>
        public static SearchActivityDefinition FromXml(string xml)
        {
            var xmlModel = (XmlSearchActivityDefinition)Request.XmlSerializer.Deserialize(xml);
            return FromXmlObject(xmlModel);
        }

        /// <summary>
        /// Provides a <see cref="XmlSearchActivityDefinition"/> object based on the activity definition.
        /// </summary>
        public XmlSearchActivityDefinition ToXmlObject()
        {
            return new XmlSearchActivityDefinition
            {
                Description = Description,
                AdditionalParameters = new SearchActivityAdditionalParameters(AdditionalParameters),
                ScopeAndFilter = ScopeAndFilter
            };
        }

        /// <summary>
        /// The only public path to the private XML-object constructor.
        /// </summary>
        public static SearchActivityDefinition FromXmlObject(XmlSearchActivityDefinition obj)
        {
            return new SearchActivityDefinition(obj);
        }
    }
}
