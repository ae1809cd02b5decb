using System.Collections.Generic;
using System.Linq;

namespace SybeTix.ArsPowerShellSnapIn.Utility.Linq
{
    public static class EnumerableExtensions
    {
        /// <summary>Takes the first count elements; a count of 0 takes them all.</summary>
        public static IEnumerable<T> TakeNotZero<T>(this IEnumerable<T> source, int count)
        {
            return count == 0 ? source : source.Take(count);
        }
    }
}
