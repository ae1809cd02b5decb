/*
 * Gives access to the search parts, namely the searcher, writer and size limiter, plus an identity
 * search and the active search preferences.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services.Search
{
    public interface ISearchServices
    {
        IObjectSequence IdentitySearch(IIdentityDescriptor identityDescriptor);
        IObjectSearcher GetSearcher();
        IObjectWriter GetWriter();
        ISizeLimiter GetSizeLimiter();
        ISearchPreferences SearchPreferences { get; }
    }
}
