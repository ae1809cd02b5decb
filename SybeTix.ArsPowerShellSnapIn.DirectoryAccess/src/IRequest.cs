/*
 * A request that carries a string cookie and serializes itself, in the form
 * IDirectory.ExecuteRequest takes.
 */
namespace SybeTix.ArsPowerShellSnapIn.DirectoryAccess
{
    public interface IRequest 
    {
        string Cookie { get; set; }
        string Serialize();
    }
}
