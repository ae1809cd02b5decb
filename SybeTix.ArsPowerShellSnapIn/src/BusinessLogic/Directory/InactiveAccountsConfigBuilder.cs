/*
 * Turns cmdlet parameters into an inactive-account config. Each search flag depends on which
 * parameters are present. Each day count falls back from its own parameter to the shared
 * InactiveFor value, and then to the injected defaults. GetConfig builds a fresh config on every
 * call, so its Now is the moment of that call.
 */
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory
{
    public class InactiveAccountsConfigBuilder : IInactiveAccountsConfigBuilder
    {
        private readonly IDefaultSettings defaults;


        public InactiveAccountsConfigBuilder(IDefaultSettings defaults)
        {
            this.defaults = defaults;
        }


        /// <summary>
        /// Each resolver reads the collection on its own, so the order of these assignments does
        /// not matter. Example: given only InactiveFor 60 and PasswordNotChangedFor 90, the
        /// password period is 90 and the other two periods are 60. SearchForInactiveAccounts and
        /// SearchForPasswordNotChangedAccounts are true, and the other flags are false.
        /// </summary>
        public IInactiveAccountsConfig GetConfig(IParameterCollection parameters)
        {
            InactiveAccountsConfig config = new InactiveAccountsConfig();

            config.SearchForActiveAccounts = ResolveSearchForActiveAccounts(parameters);
            config.SearchForInactiveAccounts = ResolveSearchForInactiveAccounts(parameters);
            config.SearchForExpiredAccounts = ResolveSearchForExpiredAccounts(parameters);
            config.SearchForNotLoggedOnAccounts = ResolveSearchForNotLoggedOnAccounts(parameters);
            config.SearchForPasswordNotChangedAccounts = ResolveSearchForPasswordNotChanged(parameters);
            config.AccountExpiredPeriod = ResolveAccountExpiredPeriod(parameters);
            config.AccountNotLoggedOnPeriod = ResolveAccountNotLoggedOnPeriod(parameters);
            config.PasswordNotChangedPeriod = ResolvePasswordNotChangedPeriod(parameters);

            return config;
        }


        private static bool ResolveSearchForActiveAccounts(IParameterCollection parameters)
        {
            // True only when Inactive was supplied and is false, so an absent Inactive never
            // starts an active-account search. The stored value must be a boxed bool or the cast
            // throws.
            var inactive = parameters.Get(ParameterId.Inactive);
            return !inactive.IsEmpty && !((bool) inactive.Value);
        }


        private int ResolvePasswordNotChangedPeriod(IParameterCollection parameters)
        {
            // Explicit period, then InactiveFor, then the default; the two resolvers below follow
            // the same chain. Stored values must be boxed ints or the cast throws.
            var date = parameters.Get(ParameterId.PasswordNotChangedFor);
            if (!date.IsEmpty)
                return (int) date.Value;

            var inactiveFor = parameters.Get(ParameterId.InactiveFor);
            if (!inactiveFor.IsEmpty)
                return (int) inactiveFor.Value;

            return defaults.PasswordNotChangedPeriod;
        }


        private int ResolveAccountNotLoggedOnPeriod(IParameterCollection parameters)
        {
            var date = parameters.Get(ParameterId.AccountNotLoggedOnFor);
            if (!date.IsEmpty)
                return (int) date.Value;

            var inactiveFor = parameters.Get(ParameterId.InactiveFor);
            if (!inactiveFor.IsEmpty)
                return (int) inactiveFor.Value;

            return defaults.AccountNotLoggedOnPeriod;
        }


        private int ResolveAccountExpiredPeriod(IParameterCollection parameters)
        {
            var date = parameters.Get(ParameterId.AccountExpiredFor);
            if (!date.IsEmpty)
                return (int) date.Value;

            var inactiveFor = parameters.Get(ParameterId.InactiveFor);
            if (!inactiveFor.IsEmpty)
                return (int) inactiveFor.Value;

            return defaults.AccountExpiredPeriod;
        }


        private static bool ResolveSearchForInactiveAccounts(IParameterCollection parameters)
        {
            var inactive = parameters.Get(ParameterId.Inactive);
            var inactiveFor = parameters.Get(ParameterId.InactiveFor);

            // An explicit false Inactive overrides InactiveFor, so this flag and
            // SearchForActiveAccounts are never both true. Otherwise an explicit true Inactive, or
            // InactiveFor on its own, turns on the combined search.
            if (!inactive.IsEmpty && !((bool) inactive.Value))
                return false;

            return (!inactive.IsEmpty && ((bool) inactive.Value)) || !inactiveFor.IsEmpty;
        }


        private static bool ResolveSearchForExpiredAccounts(IParameterCollection parameters)
        {
            // Depends only on the presence of its own parameter. InactiveFor does not turn this
            // criterion on; it only supplies the period.
            return !parameters.Get(ParameterId.AccountExpiredFor).IsEmpty;
        }


        private static bool ResolveSearchForNotLoggedOnAccounts(IParameterCollection parameters)
        {
            return !parameters.Get(ParameterId.AccountNotLoggedOnFor).IsEmpty;
        }


        private static bool ResolveSearchForPasswordNotChanged(IParameterCollection parameters)
        {
            return !parameters.Get(ParameterId.PasswordNotChangedFor).IsEmpty;
        }
    }
}
