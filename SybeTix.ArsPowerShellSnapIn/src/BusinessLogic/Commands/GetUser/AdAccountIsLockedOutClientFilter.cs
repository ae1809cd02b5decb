/*
 * Decides lockout for each object from bit 16 of msDS-User-Account-Control-Computed, which must
 * hold a boxed int for the cast.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.GetUser
{
    public class AdAccountIsLockedOutClientFilter : Filtering.IClientSideFilter
    {
        public bool Matches(IObjectCache cache)
        {
            object computedUacValue = cache.GetAttributeValue("msDS-User-Account-Control-Computed");
            // An object without the computed value is treated as locked out.
            if (computedUacValue == null)
                return true;
            return (((int)computedUacValue & 16) != 0);
        }
    }
}
