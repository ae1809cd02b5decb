/*
 * Zero is Undefined in both enums; Default is another name for Global in one and for Security in
 * the other.
 */
namespace SybeTix.ArsPowerShellSnapIn
{

    public enum GroupScope
    {
        Undefined = 0,
        Universal = 1,
        Global = 2,
        DomainLocal = 3,
        Default = Global
    }

    public enum GroupType
    {
        Undefined = 0,
        Security = 1,
        Distribution = 2,
        Default = Security
    }
}
