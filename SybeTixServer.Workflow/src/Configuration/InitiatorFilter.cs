/*
 * Defines the serializable base for initiator filters, whose XmlInclude attributes let
 * XmlSerializer write and read the derived types, and a filter that names an application by its
 * GUID.
 */
using System;
using System.Xml.Serialization;

namespace SybeTixServer.Common.Services.Configuration
{
	[XmlInclude(typeof(SecurityIdentifierInitiatorFilter))]
	[XmlInclude(typeof(ApplicationGuidInitiatorFilter))]
	public abstract class InitiatorFilter
	{
		public abstract string InitiatorType
		{
			get;
		}

		public abstract bool IsValid();
	}

	public class ApplicationGuidInitiatorFilter : InitiatorFilter
	{
		private Guid _application;

		public ApplicationGuidInitiatorFilter()
		{
		}

		public ApplicationGuidInitiatorFilter(Guid application)
		{
			this._application = application;
		}

		[XmlIgnore]
		public override string InitiatorType
		{
			get { return "ApplicationGuid"; }
		}

		[XmlAttribute("guid")]
		public Guid Application
		{
			get { return this._application; }
			set { this._application = value; }
		}

		public override bool IsValid()
		{
			// A filter whose GUID is left at Guid.Empty, as after the parameterless constructor,
			// is invalid.
			return this._application != Guid.Empty;
		}
	}
}
