/*
 * Records the protocol version and client version that come with attestation data, serialized as
 * XML attributes. New instances carry the current protocol version.
 */
using System;
using System.Xml;
using System.Xml.Serialization;

namespace SybeTixServer.Common.Services.Configuration {
	[Obsolete]
	public class AttestationVersion {
		public const string CurrentProtocolVersion = "1";

		public AttestationVersion () {
			// XML that lacks protocolVersion therefore reads back as "1". ClientVersion stays null
			// unless it is set.
			ProtocolVersion = CurrentProtocolVersion;
		}

		[XmlAttribute ("protocolVersion")]
		public string ProtocolVersion {
			get;
			set;
		}

		[XmlAttribute ("clientVersion")]
		public string ClientVersion {
			get;
			set;
		}
	}
}
