using System;
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.PKI
{
    /// <summary>
    /// Factory of small predicates that the certificate filter is assembled from, one per kind of
    /// filter value.
    /// </summary>
    public interface ICertificateHelperService
    {
        /// <summary>
        /// Returns a function used to define a filter criteria for string values.
        /// </summary>
        Func<string, bool> GetFilter(IEnumerable<string> names);
        
        /// <summary>
        /// Returns a function used to define a filter criteria for bool? values.
        /// </summary>
        Func<bool, bool> GetFilter(bool? pattern);

        /// <summary>
        /// Returns a function used to define a filter criteria for bool? values that are lazy evaluated.
        /// </summary>
        Func<Func<bool>, bool> GetLazyFilter(bool? pattern);
        
        /// <summary>
        /// Returns a function used to define a filter criteria for integer values.
        /// </summary>
        Func<int, bool> GetFilter(IEnumerable<int> patterns);
        
        /// <summary>
        /// Returns a function used to define a filter criteria for list of string values match at least one item in the list of patterns.
        /// </summary>
        Func<IEnumerable<string>, bool> GetAnyFilter(IEnumerable<string> patterns);
        
        /// <summary>
        /// Returns a function used to define a filter criteria for X509KeyUsageFlags values match at least one flag in the flags set.
        /// </summary>
        Func<X509KeyUsageFlags, bool> GetAnyFilter(X509KeyUsageFlags patterns);
        
        /// <summary>
        /// Returns a function used to define a filter criteria for list of string values match all items in the list of patterns.
        /// </summary>
        Func<IEnumerable<string>, bool> GetAllFilter(IEnumerable<string> patterns);
        
        /// <summary>
        /// Returns a function used to define a filter criteria for X509KeyUsageFlags values match all flags in the flags set.
        /// </summary>
        Func<X509KeyUsageFlags, bool> GetAllFilter(X509KeyUsageFlags patterns);
    }
}
