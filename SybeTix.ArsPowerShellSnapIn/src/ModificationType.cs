/*
 * Values start at 1, so a zero-initialised field matches no member.
 */
namespace SybeTix.ArsPowerShellSnapIn
{
    public enum ModificationType
    {
        Clear = 1,
        Update = 2,
        Append = 3,
        Delete = 4
    }
}
