/*
 * Request with a settable string cookie, serializable to one string.
 */
namespace SybeTix.ArsPowerShellSnapIn.DirectoryAccess
{
    public interface IRequest
    {
        string Cookie { get; set; }

        string Serialize();
    }
}
