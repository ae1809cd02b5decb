/*
 * Adds SetCookie to IDirectory, whose own Cookie property is read-only.
 */
namespace SybeTix.ArsPowerShellSnapIn.DirectoryAccess
{
    public interface IDirectoryEx: IDirectory
    {
        void SetCookie(object c);
    }
}
