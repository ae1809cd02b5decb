/*
 * Exposes a single read-only Info string for a mail recipient.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.Classes
{
    public interface IMailRecipientClass
    {
        string Info { get; }
    }
}
