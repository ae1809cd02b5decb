/*
 * Builds directory-specific LDAP filters and client-side lockout checks for user searches. Create
 * picks a subclass by server type. The base class supplies the lockout-time and account-expiry
 * filters, and each subclass supplies its own disabled, enabled, password and client lockout
 * tests.
 */
using SybeTix.ArsPowerShellSnapIn.DirectoryAccess;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.GetUser
{
    public abstract class AccountFilters : IAccountFilters
    {
        /// <summary>
        /// Each call returns a new instance, and any other server type throws
        /// NotSupportedException, so a new server type needs both a subclass and a case here.
        /// </summary>
        public static AccountFilters Create(IDirectory directory)
        {
            switch (directory.ServerType)
            {
                case ServerType.ActiveDirectory: return new AdAccountFilters();
                case ServerType.Ars: return new ArsAccountFilters();
                case ServerType.Adam: return new AdamAccountFilters();
                default: throw new System.NotSupportedException();
            }
        }

        public virtual LdapFilter GetAccountIsLockedOutLdapFilter()
        {
            return LdapFilter.AttributeGreaterOrEqual("lockoutTime", "1");
        }

        public abstract LdapFilter GetAccountIsDisabledLdapFilter();

        public abstract LdapFilter GetAccountIsEnabledLdapFilter();

        /// <summary>
        /// Both 0 and Int64.MaxValue count as never expiring, and the two range filters below each
        /// exclude one of these values.
        /// </summary>
        public virtual LdapFilter GetAccountNeverExpiresLdapFilter()
        {
            return LdapFilter.Or(
                LdapFilter.AttributeEqual("accountExpires", "0"),
                LdapFilter.AttributeEqual("accountExpires", System.Int64.MaxValue.ToString()));
        }

        public abstract LdapFilter GetPasswordNeverExpiresLdapFilter();

        /// <summary>
        /// The date is compared as a UTC Windows file time from ToFileTimeUtc, which throws for
        /// dates before the file-time epoch.
        /// </summary>
        public virtual LdapFilter GetAccountExpiresAfterLdapFilter(System.DateTime date)
        {
            return LdapFilter.And(
                LdapFilter.AttributeGreaterOrEqual(
                    "accountExpires",
                    date.ToFileTimeUtc().ToString()),
                LdapFilter.Not(
                    LdapFilter.AttributeEqual(
                        "accountExpires",
                        System.Int64.MaxValue.ToString())));
        }

        /// <summary>
        /// Mirrors the after filter with an upper bound, and excludes 0 instead of Int64.MaxValue.
        /// </summary>
        public virtual LdapFilter GetAccountExpiresBeforeLdapFilter(System.DateTime date)
        {
            return LdapFilter.And(
                LdapFilter.AttributeLesserOrEqual(
                    "accountExpires",
                    date.ToFileTimeUtc().ToString()),
                LdapFilter.Not(
                    LdapFilter.AttributeEqual("accountExpires", "0")));
        }

        public abstract Filtering.IClientSideFilter GetAccountIsLockedOutClientFilter();
    }
}
