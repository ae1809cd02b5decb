using System;
using System.Xml;
using System.Xml.Serialization;

namespace SybeTixServer.XmlObjects
{
    /// <summary>
    /// Encapsulates a value of unified/extended attribute.
    /// </summary>
    [XmlRoot("Value", Namespace = "urn:schemas-quest-com:ActiveRolesServer")]
	public sealed class XmlUnifiedPropertyValue
	{
		/// <summary>
		/// Unified/extended attribute value.
		/// </summary>
		[XmlText(Type = typeof(string))]
		public string XmlValue;

		/// <summary>
		/// If set to true, unified/extended attribute value must be encoded in Base64 (RFC 4648).
		/// Used when the attribute value contains binary data, or strings with unprintable characters,
		/// control characters, or escape sequences, which cannot be textually presented.
		/// </summary>
		[XmlAttribute("base64")]
		public bool Base64;

        public XmlUnifiedPropertyValue()
        {
        }

        /// <summary>
        /// Base64 stays false, so the value is taken as plain text.
        /// </summary>
        public XmlUnifiedPropertyValue(string value)
        {
            this.XmlValue = value;
        }
	}
}
