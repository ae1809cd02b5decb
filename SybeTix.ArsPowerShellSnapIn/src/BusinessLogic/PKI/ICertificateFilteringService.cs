/*
 * Turns an IFilterConfig into one predicate over ICertificate.
 */
using System;
using System.Security.Cryptography.X509Certificates;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.PKI
{
    public interface ICertificateFilteringService
    {
        Func<ICertificate, bool> GetCertificateFilter(IFilterConfig filterConfig);
    }
}
