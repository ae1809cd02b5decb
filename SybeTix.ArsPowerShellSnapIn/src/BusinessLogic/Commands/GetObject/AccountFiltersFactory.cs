/*
 * Builds the LDAP and client-side filters that select user accounts by lock-out, enabled, expiry
 * and password-expiry state, with one subclass for each directory server type. Create picks the
 * subclass from the directory's ServerType, and callers then ask the returned factory for each
 * filter they need. The base class supplies the filters shared by all server types, which are
 * built on lockoutTime and accountExpires. Subclasses supply the state-flag filters: they test
 * bits of userAccountControl, test the msDS-User* attributes, or, for ActiveRoles, accept either
 * form. Lock-out state is also checked per object by IClientSideFilter classes that read one
 * attribute from the object cache.
 */
using System;
using System.Collections.Generic;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Filtering;
using SybeTix.ArsPowerShellSnapIn.DirectoryAccess;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.GetObject
{
    public class AccountFiltersFactory : IAccountFiltersFactory
    {
        /// <summary>
        /// Maps each supported ServerType to its subclass. Any other value falls out of the switch
        /// and raises NotSupportedException, so a new server type needs its own case here.
        /// </summary>
        public static AccountFiltersFactory Create(IDirectory directory)
        {
            switch (directory.ServerType)
            {
                case ServerType.ActiveDirectory:
                    return new AdAccountFiltersFactory();
                case ServerType.ActiveRoles:
                    return new ArsAccountFiltersFactory();
                case ServerType.ActiveDirectoryLightweight:
                    return new AdamAccountFiltersFactory();
            }
            throw new NotSupportedException();
        }

        #region IAccountFiltersFactory Members

        public virtual LdapFilter GetAccountIsLockedOutLdapFilter()
        {
            // Matches any account whose lockoutTime is 1 or more, so objects with lockoutTime 0 or
            // with no lockoutTime are left out.
            return LdapFilter.AttributeGreaterOrEqual("lockoutTime", "1");
        }

        /// <summary>
        /// The base class has no disabled, enabled or password-never-expires filter and no client
        /// lock-out filter. All three subclasses returned by Create override these four methods, so
        /// only a direct call on the base type reaches these throws.
        /// </summary>
        public virtual LdapFilter GetAccountIsDisabledLdapFilter()
        {
            throw new NotImplementedException();
        }

        public virtual LdapFilter GetAccountIsEnabledLdapFilter()
        {
            throw new NotImplementedException();
        }

        public virtual LdapFilter GetAccountNeverExpiresLdapFilter()
        {
            // Treats both 0 and long.MaxValue in accountExpires as never expiring, and matches an
            // account that holds either value.
            return LdapFilter.Or(LdapFilter.AttributeEqual("accountExpires", "0"), LdapFilter.AttributeEqual("accountExpires", long.MaxValue.ToString()));
        }

        public virtual LdapFilter GetPasswordNeverExpiresLdapFilter()
        {
            throw new NotImplementedException(); 
        }

        public virtual LdapFilter GetAccountExpiresAfterLdapFilter(DateTime date)
        {
            // Expiry is compared as a file time, the count of 100-nanosecond ticks returned by
            // ToFileTimeUtc, so a date one second later raises the bound by 10000000. The
            // long.MaxValue never-expires value is excluded because it would otherwise pass every
            // greater-or-equal test.
            return LdapFilter.And(
                    LdapFilter.AttributeGreaterOrEqual("accountExpires", date.ToFileTimeUtc().ToString()),
                    LdapFilter.Not(LdapFilter.AttributeEqual("accountExpires", long.MaxValue.ToString()))
            );
        }

        public virtual LdapFilter GetAccountExpiresBeforeLdapFilter(DateTime date)
        {
            // Mirrors the after-filter. The value 0 is excluded because it is the smallest value
            // and would pass every lesser-or-equal test, although it also means the account never
            // expires.
            return LdapFilter.And(
                    LdapFilter.AttributeLesserOrEqual("accountExpires", date.ToFileTimeUtc().ToString()),
                    LdapFilter.Not(LdapFilter.AttributeEqual("accountExpires", "0"))
            );
        }

        public virtual IClientSideFilter GetAccountIsLockedOutClientFilter()
        {
            throw new NotImplementedException();
        }
        #endregion
    }

    public class AdAccountFiltersFactory : AccountFiltersFactory
    {
        public override LdapFilter GetAccountIsDisabledLdapFilter()
        {
            // Uses a bitwise AND test on userAccountControl, so an account matches when the bit of
            // value 2 is set, whatever other bits it carries.
            return LdapFilter.AttributeAnd("userAccountControl", 2);
        }

        public override LdapFilter GetPasswordNeverExpiresLdapFilter()
        {
            return LdapFilter.AttributeAnd("userAccountControl", 65536);
        }

        public override LdapFilter GetAccountIsEnabledLdapFilter()
        {
            // Built as the negation of the disabled filter, so the enabled and disabled results
            // split the accounts into two complementary sets.
            return LdapFilter.Not(GetAccountIsDisabledLdapFilter());
        }

        public override IClientSideFilter GetAccountIsLockedOutClientFilter()
        {
            // Lock-out here is not expressed as an LDAP filter. Each search result is tested
            // afterwards by reading a computed attribute from the object cache.
            return new AdAccountIsLockedOutClientFilter();

        }

    }
    public class AdAccountIsLockedOutClientFilter : IClientSideFilter
    {
        #region IClientSideFilter Members

        public bool Matches(IObjectCache cache)
        {
            object result = cache.GetAttributeValue("msDS-User-Account-Control-Computed");

            //If the value of the msDS-User-Account-Control-Computed attribute is null we assume it is not locked out.
            if(result == null) return false;

            // The value is cast to int and masked with 0x0010. A value of 0x0010 gives 16, which
            // is nonzero, so the object matches; a value of 0x0200 gives 0, so it does not.
            return (((int)result & 0x0010) != 0);
        }

        #endregion
    }

    public class AdamAccountFiltersFactory : AccountFiltersFactory
    {
        public override LdapFilter GetAccountIsDisabledLdapFilter()
        {
            // Matches accounts whose msDS-UserAccountDisabled equals TRUE. The presence test is
            // joined to that equality by AND.
            return LdapFilter.And(new List<LdapFilter>
                             {
                                 LdapFilter.AttributeEqual("msDS-UserAccountDisabled", "TRUE"),
                                 LdapFilter.AttributeEqual("msDS-UserAccountDisabled", "*")
                             });
        }

        public override LdapFilter GetAccountIsEnabledLdapFilter()
        {
            return LdapFilter.Not(GetAccountIsDisabledLdapFilter());
        }

        public override IClientSideFilter GetAccountIsLockedOutClientFilter()
        {
            // Lock-out is read per object from the ms-DS-UserAccountAutoLocked value, which
            // Matches casts directly to bool.
            return new AdamAccountIsLockedOutClientFilter();
        }

        public override LdapFilter GetPasswordNeverExpiresLdapFilter()
        {
            // Matches accounts whose msDS-UserDontExpirePassword equals TRUE, together with a
            // presence test on the same attribute.
            return LdapFilter.And(new List<LdapFilter>
                             {
                                 LdapFilter.AttributeEqual("msDS-UserDontExpirePassword", "TRUE"),
                                 LdapFilter.AttributeEqual("msDS-UserDontExpirePassword", "*")
                             });
        }

    }

    public class AdamAccountIsLockedOutClientFilter : IClientSideFilter
    {
        #region IClientSideFilter Members

        public bool Matches(IObjectCache cache)
        {         
            return (bool)cache.GetAttributeValue("ms-DS-UserAccountAutoLocked");
        }

        #endregion
    }

    public class ArsAccountFiltersFactory : AccountFiltersFactory
    {
        public override LdapFilter GetAccountIsDisabledLdapFilter()
        {
            // Accepts either form of the disabled flag: userAccountControl bit 2, or
            // msDS-UserAccountDisabled set to TRUE. An object matches if it carries either one.
            return LdapFilter.Or(LdapFilter.AttributeAnd("userAccountControl", "2"),
                              LdapFilter.And(new List<LdapFilter>
                                                 {
                                                     LdapFilter.AttributeEqual("msDS-UserAccountDisabled", "TRUE"),
                                                     LdapFilter.AttributeEqual("msDS-UserAccountDisabled", "*")
                                                 }));
        }

        public override LdapFilter GetAccountIsEnabledLdapFilter()
        {
            // Enabled means not disabled by either flag form, so an object without
            // userAccountControl counts as enabled unless msDS-UserAccountDisabled is TRUE.
            return LdapFilter.Not(GetAccountIsDisabledLdapFilter());
        }

        public override IClientSideFilter GetAccountIsLockedOutClientFilter()
        {
            // Lock-out is read per object from edsaAccountLockedOut, which Matches casts to bool.
            return new ArsAccountIsLockedOutClientFilter();
        }

        public override LdapFilter GetPasswordNeverExpiresLdapFilter()
        {
            // Uses the same either-form rule as the disabled filter: userAccountControl bit 65536,
            // or msDS-UserDontExpirePassword set to TRUE.
            return LdapFilter.Or(LdapFilter.AttributeAnd("userAccountControl", 65536),
                              LdapFilter.And(new List<LdapFilter>
                                                 {
                                                     LdapFilter.AttributeEqual("msDS-UserDontExpirePassword", "TRUE"),
                                                     LdapFilter.AttributeEqual("msDS-UserDontExpirePassword", "*")
                                                 }));
        }
    }
    public class ArsAccountIsLockedOutClientFilter : IClientSideFilter
    {
        #region IClientSideFilter Members

        public bool Matches(IObjectCache cache)
        {
            return (bool)cache.GetAttributeValue("edsaAccountLockedOut");
        }

        #endregion
    }

}
