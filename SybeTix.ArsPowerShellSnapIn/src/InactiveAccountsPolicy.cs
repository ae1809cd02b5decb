/*
 * Plain settable holder for the three day counts that GetPolicy reads from the registry.
 */
namespace SybeTix.ArsPowerShellSnapIn
{
    public class InactiveAccountsPolicy
    {
        public int AccountExpiratonPeriod { get; set; }

        public int PasswordNotChangedPeriod { get; set; }

        public int NotLoggedOnPeriod { get; set; }
    }
}
