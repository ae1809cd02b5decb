/*
 * Kinds of alternative name. Unknown comes first, so it is 0 and the default.
 */
namespace SybeTix.ArsPowerShellSnapIn.Interop
{
    public enum AltNameType
    {
        Unknown,
        Other,
        Email,
        DNS,
        X400,
        DN,
        EDI,
        URL,
        IP,
        OID,
        GUID,
        UPN
    }
}
