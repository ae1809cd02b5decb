/*
 * Holds an outgoing mail message as System.Net.Mail address objects plus subject, plain text, an
 * XHTML body as an XmlDocument and an optional HTML attachment, and converts it to and from the
 * XmlMailMessage transport object. ToXml and FromXml wrap ToXmlObject and FromXmlObject with the
 * shared serializer on Requests.Request. The internal static helpers map single addresses and
 * address collections in both directions. To, Cc and Bcc are created once per instance and only
 * filled in place, never replaced. MailConfiguration, MapiClass and ArsMapiProperties are copied
 * by neither conversion, so after a round trip they are back at their defaults.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net.Mail;
using System.Xml;
using SybeTixServer.XmlObjects;

namespace SybeTixServer.Common.Services
{
    public class ArsMailMessage
    {
        private Guid? _mailConfig;
        private MailAddress _from;
        private MailAddress _replyTo;
        /// <summary>
        /// Readonly recipient lists: callers add to the collection returned by To, Cc or Bcc, and
        /// FromXmlObject clears and refills these same objects.
        /// </summary>
        private readonly MailAddressCollection _to = new MailAddressCollection();
        private readonly MailAddressCollection _cc = new MailAddressCollection();
        private readonly MailAddressCollection _bcc = new MailAddressCollection();
        private string _subject;
        private string _textBody;
        private XmlDocument _htmlBody;
        private Dictionary<string, string> _arsMapiProperties;

        public ArsMailMessage()
        {
            // Created here so ArsMapiProperties never returns null; callers reach it only through
            // the IDictionary interface, and it has no setter.
            _arsMapiProperties = new Dictionary<string, string>();
        }

        public Guid? MailConfiguration
        {
            get { return _mailConfig; }
            set { _mailConfig = value; }
        }

        public MailAddress From
        {
            get { return _from; }
            set { _from = value; }
        }

        public MailAddress ReplyTo
        {
            get { return _replyTo; }
            set { _replyTo = value; }
        }

        public MailAddressCollection To
        {
            get { return _to; }
        }

        public MailAddressCollection Cc
        {
            get { return _cc; }
        }

        public MailAddressCollection Bcc
        {
            get { return _bcc; }
        }

        public string Subject
        {
            get { return _subject; }
            set { _subject = value; }
        }

        public string TextBody
        {
            get { return _textBody; }
            set { _textBody = value; }
        }

        public string HtmlAttachmentName { get; set; }

        public XmlDocument HtmlBody
        {
            get { return _htmlBody; }
            set { _htmlBody = value; }
        }

        public XmlDocument HtmlAttachmentContent { get; set; }

        public string MapiClass { get; set; }

        public IDictionary<string, string> ArsMapiProperties
        {
            get { return _arsMapiProperties; }
        }

        public string ToXml()
        {
            return Requests.Request.XmlSerializer.Serialize(ToXmlObject());
        }

        /// <summary>
        /// The result is cast directly, not with an as-test, so a deserialized object of another
        /// type raises InvalidCastException here.
        /// </summary>
        public static ArsMailMessage FromXml(string xml)
        {
            XmlMailMessage o = (XmlMailMessage)Requests.Request.XmlSerializer.Deserialize(
                typeof(XmlMailMessage), xml);
            return FromXmlObject(o);
        }

        public XmlMailMessage ToXmlObject()
        {
            XmlMailMessage xmlMessage = new XmlMailMessage();
            xmlMessage.From = MailAddressToXmlMailAddress(_from);
            xmlMessage.ReplyTo = MailAddressToXmlMailAddress(_replyTo);
            xmlMessage.To = MailAddressCollectionToXmlMailAddressArray(_to);
            xmlMessage.Cc = MailAddressCollectionToXmlMailAddressArray(_cc);
            xmlMessage.Bcc = MailAddressCollectionToXmlMailAddressArray(_bcc);
            xmlMessage.Subject = _subject;
            xmlMessage.TextBody = _textBody;
            xmlMessage.HtmlAttachmentName = HtmlAttachmentName;
            xmlMessage.HtmlAttachmentContent = HtmlAttachmentContent;
            // Without an HTML body the wrapper stays null rather than wrapping a null root, which
            // is the case FromXmlObject checks on the way back.
            if (_htmlBody != null)
            {
                xmlMessage.HtmlBody = new XmlMailMessageXhtmlBody();
                xmlMessage.HtmlBody.Root = _htmlBody;
            }
            return xmlMessage;
        }

        /// <summary>
        /// Builds a new instance and writes its private fields directly. The address collections
        /// are refilled through XmlMailAddressArrayToMailAddressCollection because they are
        /// readonly.
        /// </summary>
        public static ArsMailMessage FromXmlObject(XmlMailMessage source)
        {
            ArsMailMessage message = new ArsMailMessage();

            message._from = XmlMailAddressToMailAddress(source.From);
            message._replyTo = XmlMailAddressToMailAddress(source.ReplyTo);

            XmlMailAddressArrayToMailAddressCollection(source.To, message._to);
            XmlMailAddressArrayToMailAddressCollection(source.Cc, message._cc);
            XmlMailAddressArrayToMailAddressCollection(source.Bcc, message._bcc);

            message._subject = source.Subject;
            message._textBody = source.TextBody;
            message.HtmlAttachmentName = source.HtmlAttachmentName;
            message.HtmlAttachmentContent = source.HtmlAttachmentContent;

            if (source.HtmlBody != null)
            {
                message._htmlBody = source.HtmlBody.Root;
            }

            return message;
        }

        internal static XmlMailAddress MailAddressToXmlMailAddress(MailAddress address)
        {
            if (address == null)
                return null;

            return new XmlMailAddress()
            {
                Address = address.Address,
                DisplayName = address.DisplayName
            };
        }

        /// <summary>
        /// Returns null when the entry or its Address is null. Otherwise it picks the one- or
        /// two-argument MailAddress constructor depending on whether DisplayName is present.
        /// Malformed address text is not caught here, so whatever the MailAddress constructor
        /// throws reaches the caller.
        /// </summary>
        internal static MailAddress XmlMailAddressToMailAddress(XmlMailAddress address)
        {
            if (address == null || address.Address == null)
                return null;

            if (address.DisplayName == null)
                return new MailAddress(address.Address);

            return new MailAddress(address.Address, address.DisplayName);
        }

        /// <summary>
        /// An empty collection maps to null, not to an empty array, and the reverse helper treats
        /// null as empty. For example, three addresses give a three-element array in the same
        /// order, and zero give null.
        /// </summary>
        internal static XmlMailAddress[] MailAddressCollectionToXmlMailAddressArray(MailAddressCollection source)
        {
            if (source.Count == 0)
                return null;

            XmlMailAddress[] destination = new XmlMailAddress[source.Count];

            for (int i = 0; i < destination.Length; i++)
            {
                destination[i] = MailAddressToXmlMailAddress(source[i]);
            }

            return destination;
        }

        internal static void XmlMailAddressArrayToMailAddressCollection(XmlMailAddress[] source, MailAddressCollection destination)
        {
            // Clears first so the destination ends up holding exactly the source entries, even
            // when source is null.
            destination.Clear();

            if (source == null)
                return;

            foreach (XmlMailAddress xmlMailAddress in source)
            {
                destination.Add(XmlMailAddressToMailAddress(xmlMailAddress));
            }
        }
    }
}
