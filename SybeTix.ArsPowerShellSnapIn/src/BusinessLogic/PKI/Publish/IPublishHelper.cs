/*
 * Low-level directory steps used in publishing: checks that a DN exists or a container is empty,
 * creation of CA objects, containers and CRL distribution points, and reading, writing and
 * removing certificate and CRL values. Each call names its target by distinguished name. Calls
 * that handle values also take an attribute name.
 */
using System.Collections.Generic;

using SybeTix.ArsPowerShellSnapIn.DirectoryAccess;
using SybeTix.ArsPowerShellSnapIn.Interop;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.PKI.Publish
{
    public interface IPublishHelper
    {
        bool ObjectExist(string objectDN);
        bool ContainerIsEmpty(string containerDN);
        
        void PublishCertificates(string objectDN, string attribute, IEnumerable<ICertificate> certificates);
        void PublishCRL(string objectDN, string attribute, ICRLInfo crl);
        /// <summary>
        /// PublishCRL has overloads for one CRL and for a list. RemoveCRL has an overload with no
        /// CRL argument at all.
        /// </summary>
        void PublishCRL(string objectDN, string attribute, IEnumerable<ICRLInfo> crlList);

        void CreateCAObject(string certificateAuthorityDN, string attribute, IEnumerable<ICertificate> certificates);
        void CreateContainer(string containerDN);
        void CreateCrlDistributionPoint(string distrPointDN);
        
        IEnumerable<ICertificate> GetCertificates(string certificateAuthorityDN, string attribute);
        IEnumerable<ICRLInfo> GetCRL(string distrPointDN, string attribute);

        void RemoveCertificates(string objectDN, string attribute, IEnumerable<ICertificate> certificates);
        void RemoveCRL(string objectDN, string attribute);
        void RemoveCRL(string objectDN, string attribute, IEnumerable<ICRLInfo> crlList);
        void RemoveObject(string objectDN);
        
        void SetDummyCertificate(string objectDN, string attribute);

        /// <summary>
        /// SanitizeCN maps one string to another; it takes no DN or attribute, unlike the other
        /// members.
        /// </summary>
        string SanitizeCN(string cn);
    }
}
