/*
 * Holds the SMTP settings for sending notifications and converts them to and from an XML object
 * and its string form. Writing builds the XML object and then hands it to the registered
 * encryption, if any; reading decrypts first and then copies the fields, so the in-memory object
 * holds the values as they are after decryption.
 */
using System.Net.Mail;
using SybeTixServer.XmlObjects;
using SybeTixServer.Requests;
using SybeTixServer.Common.Services;

namespace SybeTixServer.Workflow
{
    public class MailConfiguration
    {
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

        public string Host
        {
            get { return _host; }
            set { _host = value; }
        }

        public int Port
        {
            get { return _port; }
            set { _port = value; }
        }

        public string Username
        {
            get { return _username; }
            set { _username = value; }
        }

        public string Password
        {
            get { return _password; }
            set { _password = value; }
        }

        public string EncryptedPassword
        {
            get { return _encryptedPassword; }
            set { _encryptedPassword = value; }
        }

        public bool UseSsl
        {
            get { return _useSsl; }
            set { _useSsl = value; }
        }

        public bool SecureAuthentication
        {
            get { return _secureAuth; }
            set { _secureAuth = value; }
        }

        /// <summary>
        /// Server and Credentials are always created, so the XML object never lacks either section.
        /// </summary>
        public XmlMailConfiguration ToXmlObject()
        {
            XmlMailConfiguration q = new XmlMailConfiguration();
            q.From = ArsMailMessage.MailAddressToXmlMailAddress(_from);
            q.ReplyTo = ArsMailMessage.MailAddressToXmlMailAddress(_replyTo);
            q.Server = new XmlMailServer();
            q.Server.Host = _host;
            q.Server.Port = _port;
            q.Server.UseSsl = _useSsl;
            q.Credentials = new XmlMailCredentials();
            q.Credentials.Username = _username;
            q.Credentials.Password = _password;
            q.Credentials.EncryptedPassword = _encryptedPassword;
            q.Credentials.SecureAuthentication = _secureAuth;

            // The object passed to encryption is replaced by the one it returns; with no
            // encryption registered, the object is returned as built.
            IXmlObjectEncryption enc = RequestSerializationHelpers.Encryption;
            if (null != enc)
            {
                q = (XmlMailConfiguration)enc.EncryptXmlMailConfiguration(q);
            }

            return q;
        }

        public static MailConfiguration FromXml(string xml)
        {
            // Deserialization here only parses the text; decryption happens in FromXmlObject.
            XmlMailConfiguration q = (XmlMailConfiguration)Request.XmlSerializer.Deserialize(typeof(XmlMailConfiguration), xml);
            return FromXmlObject(q);
        }

        public string ToXml()
        {
            // ToXmlObject runs the encryption step, so ToXml and FromXml round-trip through the
            // same service.
            return Request.XmlSerializer.Serialize(ToXmlObject());
        }

        public static MailConfiguration FromXmlObject(XmlMailConfiguration source)
        {
            // Decryption runs before any field is read, so the copies below see the decrypted
            // values.
            IXmlObjectEncryption enc = RequestSerializationHelpers.Encryption;
            if (null != enc)
            {
                source = (XmlMailConfiguration)enc.DecryptXmlMailConfiguration(source);
            }

            MailConfiguration q = new MailConfiguration();
            q._from = ArsMailMessage.XmlMailAddressToMailAddress(source.From);
            q._replyTo = ArsMailMessage.XmlMailAddressToMailAddress(source.ReplyTo);
            // A missing Server section leaves Host null, Port 0 and UseSsl false; a missing
            // Credentials section leaves the username and both password fields null and
            // SecureAuthentication false.
            if (null != source.Server)
            {
                q._host = source.Server.Host;
                q._port = source.Server.Port;
                q._useSsl = source.Server.UseSsl;
            }
            if (null != source.Credentials)
            {
                q._username = source.Credentials.Username;
                q._password = source.Credentials.Password;
                q._encryptedPassword = source.Credentials.EncryptedPassword;
                // Assigned through the property, which has the same effect as setting the field.
                q.SecureAuthentication = source.Credentials.SecureAuthentication;
            }
            return q;
        }

        private MailAddress _from;
        private MailAddress _replyTo;
        private string _host;
        private int _port;
        private string _username;
        private string _password;
        private string _encryptedPassword;
        private bool _useSsl;
        private bool _secureAuth;
    }
}
