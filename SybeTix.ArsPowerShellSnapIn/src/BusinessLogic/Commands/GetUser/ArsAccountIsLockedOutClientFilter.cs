/*
 * Takes lockout from the edsaAccountLockedOut attribute, which must hold a boxed bool for the cast
 * to succeed.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.GetUser
{
    public class ArsAccountIsLockedOutClientFilter : Filtering.IClientSideFilter
    {
        public bool Matches(IObjectCache cache)
        {
            return (bool)cache.GetAttributeValue("edsaAccountLockedOut");
        }
    }
}
