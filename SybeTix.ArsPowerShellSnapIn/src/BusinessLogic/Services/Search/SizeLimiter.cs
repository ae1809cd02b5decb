/*
 * Applies the search size limit to an object sequence. A limit of zero or less returns the input
 * unchanged, and any positive limit wraps it in LimitedObjectCacheCollection, which warns when
 * results are cut off.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services.Search
{
    public class SizeLimiter : ISizeLimiter
    {
        private readonly IHostServices _hostServices;
        private readonly int _sizeLimit;

        public SizeLimiter(IHostServices hostServices, int sizeLimit)
        {
            _hostServices = hostServices;
            _sizeLimit = sizeLimit;
        }

        public IObjectSequence Limit(IObjectSequence inputCollection)
        {
            if (_sizeLimit <= 0)
                return inputCollection;
            return new LimitedObjectCacheCollection(_hostServices, inputCollection, _sizeLimit);
        }
    }
}
