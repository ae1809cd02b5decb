/*
 * Pairs a save request that carries one XmlApplicationData element with a response that returns a
 * single guid attribute as a string.
 */
using System;
using System.Xml.Serialization;
using SybeTixServer.Common.Services;
using Schemas = SybeTixServer.Common.Services.Schemas;

namespace SybeTixServer.XmlObjects
{
	[XmlRoot (ElementName=XmlElementNames.SaveApplicationDataRequest, Namespace=Schemas.V10.MessagesNamespace)]
	public class XmlSaveApplicationDataRequest : IXmlObjectRequestType
	{
		/// <summary>
		/// This property is get-only, so it is not serialized; the request kind is fixed by the
		/// class.
		/// </summary>
		public string	RequestType	{ get { return RequestTypes.SaveApplicationData; } }

		[XmlElement ("ApplicationData")]
		public XmlApplicationData										ApplicationData;
	}

	[XmlRoot (ElementName=XmlElementNames.SaveApplicationDataResponse, Namespace=Schemas.V10.MessagesNamespace)]
	public class XmlSaveApplicationDataResponse
	{
		[XmlAttribute ("guid")]
		public string													Guid;
	}
}
