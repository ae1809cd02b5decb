/*
 * Exposes a mail recipient's notes as a read-only property read from the base class's object
 * cache.
 */
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Classes
{
    public class MailRecipientClass : CommonProperties, IMailRecipientClass
    {
        public MailRecipientClass(IObjectCache cache, IMultiValueAttributeReader reader)
            : base(cache, reader)
        {
        }

        /// <summary>
        ///     Notes about the mail recipient.
        /// </summary>
        public string Info
        {
            // A null attribute casts to a null string without throwing.
            get { return (string) Cache.GetAttributeValue("info"); }
        }
    }
}
