/*
 * Defines a search activity as a named element with a description, an XmlSearchActivityOptions
 * scope-and-filter block and extra parameters. The parameters class extends ActivitySettings with
 * a found-objects limit and supports copying through a copy constructor and Clone.
 */
using System.Xml.Serialization;
using SybeTixServer.Common.Services;
using SybeTixServer.Common.Services.Configuration;
using Schemas = SybeTixServer.Common.Services.Schemas;

namespace SybeTixServer.XmlObjects
{
	[XmlRoot (ElementName=XmlElementNames.SearchActivityDefinition, Namespace=Schemas.V10.MessagesNamespace)]
	public class XmlSearchActivityDefinition
	{

		[XmlAttribute (AttributeName = "name")]
		public string Name;

		[XmlElement (XmlElementNames.Description)]
		public string Description;

		[XmlElement (XmlElementNames.ScopeAndFilter)]
		public XmlSearchActivityOptions ScopeAndFilter;

		[XmlElement (XmlElementNames.AdditionalParameters)]
		public SearchActivityAdditionalParameters AdditionalParameters;
	}

	public class SearchActivityAdditionalParameters : ActivitySettings
	{
		[XmlElement (XmlElementNames.HasFoundObjectsLimit)]
		public bool HasFoundObjectsLimit { get; set; }

		[XmlElement (XmlElementNames.FoundObjectsLimit)]
		public int FoundObjectsLimit { get; set; }

		/// <summary>
		/// Kept explicit because XmlSerializer needs a public parameterless constructor, and
		/// declaring the copy constructor removes the implicit one.
		/// </summary>
		public SearchActivityAdditionalParameters()
		{
		}

		/// <summary>
		/// Hands obj to the ActivitySettings constructor for the inherited part, then copies the
		/// two limit values. A null obj throws.
		/// </summary>
		public SearchActivityAdditionalParameters (SearchActivityAdditionalParameters obj) : base (obj)
		{
			this.HasFoundObjectsLimit = obj.HasFoundObjectsLimit;
			this.FoundObjectsLimit = obj.FoundObjectsLimit;
		}

		/// <summary>
		/// Overridden so that cloning returns a SearchActivityAdditionalParameters carrying both
		/// limit values.
		/// </summary>
		public override object Clone()
		{
			return new SearchActivityAdditionalParameters(this);
		}
	}
}
