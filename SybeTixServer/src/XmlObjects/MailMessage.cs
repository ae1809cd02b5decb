/*
 * Serialized form of one mail message in the Mail namespace: addresses, subject, plain and XHTML
 * bodies, and an optional named HTML attachment.
 */
using System.Xml;
using System.Xml.Serialization;

namespace SybeTixServer.XmlObjects
{
    [XmlRoot("Message", Namespace = "urn:schemas-quest-com:ActiveRolesServer:Mail")]
    public class XmlMailMessage
    {
        [XmlElement("From")]
        public XmlMailAddress From;


        [XmlElement("ReplyTo")]
        public XmlMailAddress ReplyTo;


        /// <summary>
        /// XmlElement on an array means repeated To elements with no wrapper. With no To elements,
        /// the field stays null rather than empty, and the same holds for Cc and Bcc.
        /// </summary>
        [XmlElement("To")]
        public XmlMailAddress[] To;


        [XmlElement("Cc")]
        public XmlMailAddress[] Cc;


        [XmlElement("Bcc")]
        public XmlMailAddress[] Bcc;


        [XmlElement("Subject")]
        public string Subject;


        [XmlElement("Text")]
        public string TextBody;

        [XmlElement("HtmlText")]
        public XmlMailMessageXhtmlBody HtmlBody;

        [XmlElement("HtmlAttachmentName")]
        public string HtmlAttachmentName;
        /// <summary>
        /// The attachment content is held as an XmlDocument rather than as a string.
        /// </summary>
        [XmlElement("HtmlAttachmentContent")]
        public XmlDocument HtmlAttachmentContent{get;set;}
    }


    public class XmlMailMessageXhtmlBody
    {
        /// <summary>
        /// Only an html element in the XHTML namespace is captured here.
        /// </summary>
        [XmlAnyElement("html", "http://www.w3.org/1999/xhtml")]
        public System.Xml.XmlDocument Root;
    }
}
