/*
 * Reads ms-DS-UserAccountAutoLocked as the lockout result; the value must be a boxed bool for the
 * cast to succeed.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.GetUser
{
    public class AdamAccountIsLockedOutClientFilter : Filtering.IClientSideFilter
    {
        public bool Matches(IObjectCache cache)
        {
            return (bool)cache.GetAttributeValue("ms-DS-UserAccountAutoLocked");
        }
    }
}
