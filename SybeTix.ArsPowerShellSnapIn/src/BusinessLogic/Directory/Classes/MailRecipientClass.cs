/*
 * Adds the cached "info" text to the common properties of a mail recipient.
 */
using IMultiValueAttributeReader = SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services.IMultiValueAttributeReader;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.Classes
{
    public class MailRecipientClass : CommonProperties, IMailRecipientClass
    {
        public MailRecipientClass(IObjectCache cache, IMultiValueAttributeReader reader) : base(cache, reader) {}
        public string Info
        {
            get
            {
                // A null value is returned as null, but a non-string value throws
                // InvalidCastException.
                return (string)Cache.GetAttributeValue("info");
            }
        }
    }
}
