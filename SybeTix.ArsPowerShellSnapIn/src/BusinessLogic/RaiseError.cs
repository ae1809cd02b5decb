/*
 * Throws an IdentityException whose message names the identity that could not be resolved, so this
 * method never returns normally.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic
{
    public static class RaiseError
    {
        public static void CannotResolveObject(string identity)
        {
            throw new IdentityException(ErrorMessage.CannotResolveObjectForIdentity(identity));
        }
    }
}
