/*
 * Turns user-specific get-object parameters into filters held by UserFilters, mostly LDAP filters
 * plus one client-side filter for account lockout. Create calls each getter once. Account-state
 * criteria come from IAccountFiltersFactory, the manager filter comes from the DN-based identity
 * builder, and inactivity is compared directly against lastLogonTimestamp. Getters return an Empty
 * filter when their parameters are absent. The expiration getter throws
 * ParameterValidationException for conflicting input, which makes Create fail as a whole.
 */
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Filtering;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters;
using SybeTix.ArsPowerShellSnapIn.Data;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.GetObject
{
	internal class UserFilters : IUserFilters
	{
		public LdapFilter AccountLockoutLdapFilter { get; internal set; }
		/// <summary>
		/// Works alongside AccountLockoutLdapFilter. The LDAP filter narrows the search only when
		/// lockout is requested, while this filter covers both the locked and the not-locked case.
		/// </summary>
		public IClientSideFilter AccountLockoutClientFilter { get; internal set; }
		public LdapFilter AccountDisabledLdapFilter { get; internal set; }
		public LdapFilter ManagerLdapFilter { get; internal set; }
		public LdapFilter AccountExpirationLdapFilter { get; internal set; }
		public LdapFilter PasswordExpirationLdapFilter { get; internal set; }
		public LdapFilter InactiveAccountFilter { get; internal set; }
	}

	internal class UserFiltersBuilder : IUserFiltersBuilder
	{
		private readonly IAccountFiltersFactory accountFilterFactory;
		private readonly IIdentityDNLdapFilterBuilder identityFilterBuilder;

		public UserFiltersBuilder(IAccountFiltersFactory accountFiltersFactory, IIdentityDNLdapFilterBuilder identityFilterBuilder)
		{
			accountFilterFactory = accountFiltersFactory;
			this.identityFilterBuilder = identityFilterBuilder;
		}

		public IUserFilters Create(IParameterCollection parameters)
		{
			return new UserFilters
			{
				AccountDisabledLdapFilter = GetAccountDisabledLdapFilter(parameters),
				AccountExpirationLdapFilter = GetAccountExpirationLdapFilter(parameters),
				AccountLockoutClientFilter = GetAccountLockoutClientFilter(parameters),
				AccountLockoutLdapFilter = GetAccountLockoutLdapFilter(parameters),
				ManagerLdapFilter = GetManagerLdapFilter(parameters),
				PasswordExpirationLdapFilter = GetPasswordExpirationLdapFilter(parameters),
				InactiveAccountFilter = GetInactiveAccountFilter(parameters)
			};
		}

		private static LdapFilter GetInactiveAccountFilter(IParameterCollection parameters)
		{
			var property = parameters.Get(ParameterId.InactiveSince);

			if (property.IsEmpty)
				return LdapFilter.Empty;

			// ToFileTime converts the date to UTC and counts 100-nanosecond intervals since 1601,
			// the form in which lastLogonTimestamp is compared. Accounts whose timestamp is at or
			// before that moment match.
			var fileTime = ((System.DateTime)property.Value).ToFileTime();
			return LdapFilter.AttributeLesserOrEqual("lastLogonTimestamp", fileTime.ToString());
		}

		private LdapFilter GetAccountLockoutLdapFilter(IParameterCollection parameters)
		{
			var property = parameters.Get(ParameterId.AccountLocked);

			// A cleared -AccountLocked switch yields no LDAP filter, so the not-locked case is
			// handled entirely by the client-side filter.
			if (property.IsEmpty || !(bool)(System.Management.Automation.SwitchParameter)property.Value)
				return LdapFilter.Empty;

			return accountFilterFactory.GetAccountIsLockedOutLdapFilter();
		}

		private IClientSideFilter GetAccountLockoutClientFilter(IParameterCollection parameters)
		{
			var property = parameters.Get(ParameterId.AccountLocked);
			
			if (property.IsEmpty)
				return ClientSideFilter.Empty;

			// A cleared switch wraps the factory's locked-out filter in Not, so only accounts that
			// are not locked out pass.
			if (!(bool)(System.Management.Automation.SwitchParameter)property.Value)
				return ClientSideFilter.Not(accountFilterFactory.GetAccountIsLockedOutClientFilter());

			return accountFilterFactory.GetAccountIsLockedOutClientFilter();
		}

		private LdapFilter GetAccountDisabledLdapFilter(IParameterCollection parameters)
		{
			var enabled = parameters.Get(ParameterId.AccountEnabled);
			var disabled = parameters.Get(ParameterId.AccountDisabled);

			if (enabled.IsEmpty && disabled.IsEmpty)
				return LdapFilter.Empty;

			// Uses the same presence-based scheme as the link-state filter, except that when both
			// switches are supplied their values decide. If exactly one is set, that state is
			// chosen; if both are set or both are cleared, the result is Empty.
			var x = !enabled.IsEmpty && (bool)(System.Management.Automation.SwitchParameter)enabled.Value;
			var y = !disabled.IsEmpty && (bool)(System.Management.Automation.SwitchParameter)disabled.Value;

			// Only -AccountDisabled was supplied: a set switch asks for disabled accounts and a
			// cleared one asks for enabled accounts.
			if (enabled.IsEmpty)
			{
				return y 
					? accountFilterFactory.GetAccountIsDisabledLdapFilter() 
					: accountFilterFactory.GetAccountIsEnabledLdapFilter();
			}

			if (disabled.IsEmpty)
			{
				return x 
					? accountFilterFactory.GetAccountIsEnabledLdapFilter() 
					: accountFilterFactory.GetAccountIsDisabledLdapFilter();
			}

			//both are set
			if (x && y) return LdapFilter.Empty;
			if (x) return accountFilterFactory.GetAccountIsEnabledLdapFilter();
			if (y) return accountFilterFactory.GetAccountIsDisabledLdapFilter();

			return LdapFilter.Empty;
		}

		private LdapFilter GetManagerLdapFilter(IParameterCollection parameters)
		{
			var property = parameters.Get(ParameterId.Manager);

			if (property.IsEmpty)
				return LdapFilter.Empty;

			// Manager holds a single IdentityParameter rather than an array. It is resolved to a
			// DN filter on the manager attribute.
			var manager = (IdentityParameter) property.Value;
			return identityFilterBuilder.GetFilter("manager", manager);
		}

		private LdapFilter GetAccountExpirationLdapFilter(IParameterCollection parameters)
		{
			var never = parameters.Get(ParameterId.AccountNeverExpires);
			var after = parameters.Get(ParameterId.AccountExpiresAfter);
			var before = parameters.Get(ParameterId.AccountExpiresBefore);

			//mutual exclusive
			if (!never.IsEmpty && (!after.IsEmpty || !before.IsEmpty))
				throw new ParameterValidationException(StringTable.E_ACCOUNT_EXPIRES_MUTUAL_EXCLUSIVE);

			//check before < after
			if (!after.IsEmpty && !before.IsEmpty)
			{
				// Equal dates also throw, so the after date must be strictly earlier than the
				// before date. These checks run before any filter is built.
				if ((System.DateTime)after.Value >= (System.DateTime)before.Value)
					throw new ParameterValidationException(StringTable.E_ACCOUNT_EXPIRES_INVALID_RANGE);
			}

			// From here at most one branch applies: the never-expires switch first, then both
			// bounds ANDed, then a single bound.
			if (!never.IsEmpty)
			{
				return (bool)(System.Management.Automation.SwitchParameter)never.Value 
					? accountFilterFactory.GetAccountNeverExpiresLdapFilter() 
					: LdapFilter.Not(accountFilterFactory.GetAccountNeverExpiresLdapFilter());
			}

			if (!after.IsEmpty && !before.IsEmpty)
			{
				return LdapFilter.And(
					accountFilterFactory.GetAccountExpiresAfterLdapFilter((System.DateTime)after.Value),
					accountFilterFactory.GetAccountExpiresBeforeLdapFilter((System.DateTime)before.Value));
			}

			if (!after.IsEmpty)
				return accountFilterFactory.GetAccountExpiresAfterLdapFilter((System.DateTime)after.Value);

			if (!before.IsEmpty)
				return accountFilterFactory.GetAccountExpiresBeforeLdapFilter((System.DateTime)before.Value);

			return LdapFilter.Empty;
		}

		private LdapFilter GetPasswordExpirationLdapFilter(IParameterCollection parameters)
		{
			var param = parameters.Get(ParameterId.AccountPasswordNeverExpires);

			if (param.IsEmpty)
				return LdapFilter.Empty;
			
			// A set switch asks for passwords that never expire. A cleared switch negates that
			// same factory filter instead of using a separate one.
			return (bool)(System.Management.Automation.SwitchParameter)param.Value 
				? accountFilterFactory.GetPasswordNeverExpiresLdapFilter() 
				: LdapFilter.Not(accountFilterFactory.GetPasswordNeverExpiresLdapFilter());
		}
	}
}
