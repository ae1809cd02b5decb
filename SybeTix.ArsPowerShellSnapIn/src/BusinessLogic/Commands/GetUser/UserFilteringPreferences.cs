/*
 * Turns the user account switches, the expiry dates and the manager parameter into LDAP filters
 * and one client-side lockout filter, and leaves the directory-specific filter shapes to an
 * IAccountFilters. Each property reads the parameter collection again on every access. A property
 * returns LdapFilter.Empty or ClientSideFilter.Empty when its parameters are absent, and it may
 * throw on invalid combinations, so validation errors appear when the property is read.
 */
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Filtering;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.GetUser
{
    public class UserFilteringPreferences
    {
        private readonly IAccountFilters _accountFilters;
        private readonly IIdentityLdapFilterBuilder _filterBuilder;
        private readonly IParameterCollection _parameters;

        public UserFilteringPreferences(
            IAccountFilters accountFilters,
            IIdentityLdapFilterBuilder builder,
            IParameterCollection parameters)
        {
            _accountFilters = accountFilters;
            _filterBuilder = builder;
            _parameters = parameters;
        }

        /// <summary>
        /// Narrows the server query only when AccountLocked is true; for false it adds nothing, and
        /// AccountLockoutClientFilter handles that case.
        /// </summary>
        public LdapFilter AccountLockoutLdapFilter
        {
            get
            {
                var param = _parameters.Get(ParameterId.AccountLocked);
                if (param.IsEmpty)
                    return LdapFilter.Empty;
                if (!(System.Management.Automation.SwitchParameter)param.Value)
                    return LdapFilter.Empty;
                return _accountFilters.GetAccountIsLockedOutLdapFilter();
            }
        }

        /// <summary>
        /// When the switch is false, the lockout check is negated here, because the LDAP filter
        /// adds no condition in that case.
        /// </summary>
        public IClientSideFilter AccountLockoutClientFilter
        {
            get
            {
                var param = _parameters.Get(ParameterId.AccountLocked);
                if (param.IsEmpty)
                    return ClientSideFilter.Empty;
                if (!(System.Management.Automation.SwitchParameter)param.Value)
                    return ClientSideFilter.Not(_accountFilters.GetAccountIsLockedOutClientFilter());
                return _accountFilters.GetAccountIsLockedOutClientFilter();
            }
        }

        /// <summary>
        /// Example: AccountEnabled set to false alone gives the disabled filter, and
        /// AccountDisabled set to true alone also gives the disabled filter. Supplying both
        /// parameters, whatever their values, gives no filter.
        /// </summary>
        public LdapFilter AccountDisabledLdapFilter
        {
            get
            {
                ParameterValue enabledParam = _parameters.Get(ParameterId.AccountEnabled);
                ParameterValue disabledParam = _parameters.Get(ParameterId.AccountDisabled);

                if (enabledParam.IsEmpty && disabledParam.IsEmpty)
                    return LdapFilter.Empty;

                var isEnabled = !enabledParam.IsEmpty
                    && (System.Management.Automation.SwitchParameter)enabledParam.Value;
                var isDisabled = !disabledParam.IsEmpty
                    && (System.Management.Automation.SwitchParameter)disabledParam.Value;

                // Only AccountDisabled was given: true picks the disabled filter and false picks
                // the enabled filter.
                if (enabledParam.IsEmpty && !isDisabled)
                    return _accountFilters.GetAccountIsEnabledLdapFilter();
                if (enabledParam.IsEmpty && isDisabled)
                    return _accountFilters.GetAccountIsDisabledLdapFilter();
                // Only AccountEnabled was given: true picks the enabled filter and false picks the
                // disabled filter.
                if (disabledParam.IsEmpty && !isEnabled)
                    return _accountFilters.GetAccountIsDisabledLdapFilter();
                if (disabledParam.IsEmpty && isEnabled)
                    return _accountFilters.GetAccountIsEnabledLdapFilter();

                // Reached only when both parameters are present.
                return LdapFilter.Empty;
            }
        }

        /// <summary>
        /// A null Value is cast to a null IdentityParameter, and the builder turns that into a
        /// filter for objects without a manager.
        /// </summary>
        public LdapFilter ManagerLdapFilter
        {
            get
            {
                var param = _parameters.Get(ParameterId.Manager);
                if (param.IsEmpty)
                    return LdapFilter.Empty;
                var identityParameter = (SybeTix.ArsPowerShellSnapIn.Data.IdentityParameter)param.Value;
                return _filterBuilder.GetFilter("manager", identityParameter);
            }
        }

        /// <summary>
        /// Both conflict rules are checked before any filter is built. After that the precedence is
        /// AccountNeverExpires, then the After/Before range, then either bound alone.
        /// </summary>
        public LdapFilter AccountExpirationLdapFilter
        {
            get
            {
                ParameterValue neverExpiresParam = _parameters.Get(ParameterId.AccountNeverExpires);
                ParameterValue afterParam = _parameters.Get(ParameterId.AccountExpiresAfter);
                ParameterValue beforeParam = _parameters.Get(ParameterId.AccountExpiresBefore);

                if (!neverExpiresParam.IsEmpty)
                {
                    // AccountNeverExpires cannot be combined with either date bound.
                    if (!afterParam.IsEmpty || !beforeParam.IsEmpty)
                        throw new ParameterValidationException(StringTable.E_ACCOUNT_EXPIRES_MUTUAL_EXCLUSIVE);
                }

                if (!afterParam.IsEmpty && !beforeParam.IsEmpty)
                {
                    // The range must strictly increase, so After equal to Before also throws.
                    if ((System.DateTime)afterParam.Value >= (System.DateTime)beforeParam.Value)
                        throw new ParameterValidationException(StringTable.E_ACCOUNT_EXPIRES_INVALID_RANGE);
                }

                if (!neverExpiresParam.IsEmpty)
                {
                    // A false switch selects accounts that do expire, as the negation of the
                    // never-expires filter.
                    if (!(bool)(System.Management.Automation.SwitchParameter)neverExpiresParam.Value)
                        return LdapFilter.Not(_accountFilters.GetAccountNeverExpiresLdapFilter());
                    return _accountFilters.GetAccountNeverExpiresLdapFilter();
                }

                if (!afterParam.IsEmpty && !beforeParam.IsEmpty)
                {
                    // With both bounds the result is the AND of the two filters, and each filter
                    // already excludes its own never-expires value.
                    LdapFilter afterFilter = _accountFilters.GetAccountExpiresAfterLdapFilter((System.DateTime)afterParam.Value);
                    LdapFilter beforeFilter = _accountFilters.GetAccountExpiresBeforeLdapFilter((System.DateTime)beforeParam.Value);
                    return LdapFilter.And(afterFilter, beforeFilter);
                }

                if (!afterParam.IsEmpty)
                {
                    return _accountFilters.GetAccountExpiresAfterLdapFilter((System.DateTime)afterParam.Value);
                }

                if (!beforeParam.IsEmpty)
                {
                    return _accountFilters.GetAccountExpiresBeforeLdapFilter((System.DateTime)beforeParam.Value);
                }

                return LdapFilter.Empty;
            }
        }

        public LdapFilter PasswordExpirationLdapFilter
        {
            get
            {
                var param = _parameters.Get(ParameterId.AccountPasswordNeverExpires);
                if (param.IsEmpty)
                    return LdapFilter.Empty;
                // AccountPasswordNeverExpires set to false gives the negated never-expires filter
                // rather than no filter.
                if (!(System.Management.Automation.SwitchParameter)param.Value)
                    return LdapFilter.Not(_accountFilters.GetPasswordNeverExpiresLdapFilter());
                return _accountFilters.GetPasswordNeverExpiresLdapFilter();
            }
        }
    }
}
