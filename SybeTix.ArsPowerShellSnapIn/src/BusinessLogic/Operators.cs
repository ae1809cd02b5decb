/*
 * LDAP filter building blocks: And or Or to combine clauses, and the comparison kinds a single
 * clause may use.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic
{
    public enum LdapComplexFilterType
    {
        And,
        Or
    }

    public enum LdapOperatorType
    {
        Equal,
        ApproximatelyEqual,
        GreaterOrEqual,
        LesserOrEqual,
        BitwiseAnd,
        BitwiseOr,
        Chain
    }
}
