/*
 * Shape of the mail settings document in the Mail namespace: sender and reply-to addresses, server
 * connection details, credentials and a mailAttributeName string. XmlMailAddress is shared with
 * XmlMailMessage, so changing it affects both documents.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using SybeTixServer.Common.Services;

namespace SybeTixServer.XmlObjects
{
    [XmlRoot("MailConfiguration", Namespace = "urn:schemas-quest-com:ActiveRolesServer:Mail")]
    public class XmlMailConfiguration
    {
        [XmlElement("From")]
        public XmlMailAddress From;


        [XmlElement("ReplyTo")]
        public XmlMailAddress ReplyTo;


        [XmlElement("Server")]
        public XmlMailServer Server;


        [XmlElement("Credentials")]
        public XmlMailCredentials Credentials;


        [XmlAttribute("mailAttributeName")]
        public string MailAttributeName;
    }


    public class XmlMailAddress
    {
        [XmlAttribute("address")]
        public string Address;



        /// <summary>
        /// The display name is the element's text, so an address reads as &lt;From
        /// address="..."&gt;Display Name&lt;/From&gt;.
        /// </summary>
        [XmlText]
        public string DisplayName;
    }


    public class XmlMailServer
    {
        /// <summary>
        /// Parsed as a MailConfigurationType enum, and an unknown value fails the read.
        /// </summary>
        [XmlAttribute("type")]
        public MailConfigurationType Type;


        [XmlAttribute("host")]
        public string Host;


        /// <summary>
        /// Integer attribute that reads as 0 when the attribute is absent.
        /// </summary>
        [XmlAttribute("port")]
        public int Port;


        [XmlAttribute("ssl")]
        public bool UseSsl;


        [XmlAttribute("url")]
        public string Url;


        [XmlAttribute("useWIForApproval")]
        public bool UseWIForApproval;
    }


    public class XmlMailCredentials
    {
        [XmlAttribute("username")]
        public string Username;


        [XmlAttribute("password")]
        public string Password;


        [XmlAttribute("encryptedPassword")]
        public string EncryptedPassword;


        /// <summary>
        /// Boolean attributes absent from the XML read as false.
        /// </summary>
        [XmlAttribute("secureAuth")]
        public bool SecureAuthentication;
    }
}
