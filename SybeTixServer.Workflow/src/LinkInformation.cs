/*
 * Extends the object identifiers with back and forward link names and the link operation, all
 * written as XML attributes; it adds no logic of its own, so identity and naming come from the
 * base class.
 */
using System.Xml;
using System.Xml.Serialization;

namespace SybeTixServer.Common.Services
{
	public class LinkInformation : ObjectInformation
	{
		private string _backLinkName;
		private string _forwardLinkName;
		private ArsAttributeOperation _linkOperation;

		[XmlAttribute("backLinkName")]
		public string BackLinkName
		{
			get { return _backLinkName; }
			set { _backLinkName = value; }
		}

		[XmlAttribute("forwardLinkName")]
		public string ForwardLinkName
		{
			get { return _forwardLinkName; }
			set { _forwardLinkName = value; }
		}

		[XmlAttribute("linkOperation")]
		public ArsAttributeOperation LinkOperation
		{
			get { return _linkOperation; }
			set { _linkOperation = value; }
		}
	}
}
