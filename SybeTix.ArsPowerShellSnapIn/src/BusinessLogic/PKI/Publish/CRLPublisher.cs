/*
 * Publishes and unpublishes CRLs in the directory's CDP area, under the configuration naming
 * context. Both public entry points first require a forest DN in proxy mode. They then build one
 * container DN per configured CA, and GetCDPList groups the CRLs by the DN of their CDP object
 * inside that container. Publishing creates any missing container or CDP object, writes a base CRL
 * only if it is newer, and writes every supplied delta. Unpublishing removes only stored CRLs that
 * the input accounts for, and with Force it also deletes objects left empty.
 */
using System.Collections.Generic;
using System.Linq;
using SybeTix.ArsPowerShellSnapIn.DirectoryAccess;
using SybeTix.ArsPowerShellSnapIn.Interop;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.PKI.Publish
{
    internal class CRLPublisher : ICRLPublisher
    {
        private readonly IDirectory directory;
        private readonly IDirectoryInfo directoryInfo;
        private readonly IPublishHelper helper;

        public CRLPublisher(IDirectory directory, IPublishHelper helper, IDirectoryInfo directoryInfo)
        {
            this.directory = directory;
            this.directoryInfo = directoryInfo;
            this.helper = helper;
        }

        IEnumerable<ICRLInfo> ICRLPublisher.Publish(IEnumerable<ICRLInfo> crl, IPublishConfig config)
        {
            // In proxy mode the configuration DN is built from config.ForestDN instead of being
            // read from directoryInfo, so an empty value would give an unusable DN.
            if (directory.ServerType == ServerType.Proxy &&
                string.IsNullOrEmpty(config.ForestDN))
            {
                throw new System.Exception(StringTable.ErrorForestDNShouldBeSpecifiedInProxyMode);
            }

            string cdpDN = GetCrlDistributionPointsDN(config);
            // The whole CRL sequence is published under every CA container, not only under the
            // container of its own issuer. The query is lazy, so SanitizeCN runs as the loop goes.
            IEnumerable<string> containerDNList = config.CA.Select(x => "CN=" + helper.SanitizeCN(x) + "," + cdpDN);
            foreach (var containerDN in containerDNList)
            {
                PublishToCA(containerDN, crl, config);
            }
            // The input sequence is returned unchanged.
            return crl;
        }

        private string GetCrlDistributionPointsDN(IPublishConfig config)
        {
            // In proxy mode the DN is "CN=Configuration," plus ForestDN; otherwise it is the
            // connected directory's configuration naming context.
            string configDN =
                directory.ServerType == ServerType.Proxy
                ? "CN=Configuration," + config.ForestDN
                : directoryInfo.ConfigurationNamingContext;
            return "CN=CDP,CN=Public Key Services,CN=Services," + configDN;
        }

        private void PublishToCA(string containerDN, IEnumerable<ICRLInfo> crlList, IPublishConfig config)
        {
            // The container must exist first, because CDP objects are created beneath it.
            if (!helper.ObjectExist(containerDN))
            {
                helper.CreateContainer(containerDN);
            }

            var cdpList = GetCDPList(containerDN, crlList);
            foreach (var crlGroup in cdpList)
            {
                PublishCDP(crlGroup.Key, crlGroup);
            }
        }

        private void PublishCDP(string crlDistrPointDN, IEnumerable<ICRLInfo> crlList)
        {
            if (!helper.ObjectExist(crlDistrPointDN))
            {
                helper.CreateCrlDistributionPoint(crlDistrPointDN);
            }
            // With a null seed, Aggregate yields null when the group has no base CRL. Otherwise it
            // keeps the base CRL with the latest ThisUpdate, and on a tie the earlier one stays.
            var newestBaseCRL =
                crlList.Where(x => x.Type == CRLType.Base)
                    .Aggregate((ICRLInfo)null,
                        (acc, x) =>
                        {
                            if (acc == null) return x;
                            return acc.ThisUpdate < x.ThisUpdate ? x : acc;
                        });
            // Only the first stored base CRL is compared.
            var storedBaseCRL = helper.GetCRL(crlDistrPointDN, "certificateRevocationList").FirstOrDefault();
            // The base CRL is written only when nothing is stored or the stored one is older. An
            // equal or newer stored CRL is left as it is, so publishing the same CRL again changes
            // nothing.
            if ((newestBaseCRL != null) && (storedBaseCRL == null || (storedBaseCRL.ThisUpdate < newestBaseCRL.ThisUpdate)))
            {
                helper.PublishCRL(crlDistrPointDN, "certificateRevocationList", newestBaseCRL);
            }

            var deltaCRLList = crlList.Where(x => x.Type == CRLType.Delta);
            if (deltaCRLList.Any())
            {
                // All delta CRLs in the group are passed in one call, whereas only the single
                // newest base CRL is written.
                helper.PublishCRL(crlDistrPointDN, "deltaRevocationList", deltaCRLList);
            }
        }

        IEnumerable<ICRLInfo> ICRLPublisher.Unpublish(IEnumerable<ICRLInfo> crl, IPublishConfig config)
        {
            if (directory.ServerType == ServerType.Proxy &&
                string.IsNullOrEmpty(config.ForestDN))
            {
                throw new System.Exception(StringTable.ErrorForestDNShouldBeSpecifiedInProxyMode);
            }

            string cdpDN = GetCrlDistributionPointsDN(config);
            IEnumerable<string> containerDNList = config.CA.Select(x => "CN=" + helper.SanitizeCN(x) + "," + cdpDN);
            foreach (var containerDN in containerDNList)
            {
                UnpublishFromCA(containerDN, crl, config);
            }
            return crl;
        }

        private void UnpublishFromCA(string containerDN, IEnumerable<ICRLInfo> crlList, IPublishConfig config)
        {
            // A missing container means there is nothing to remove, so the method returns without
            // error.
            if (!helper.ObjectExist(containerDN))
            {
                return;
            }

            var cdpList = GetCDPList(containerDN, crlList);
            foreach (var crlGroup in cdpList)
            {
                UnpublishCDP(crlGroup.Key, crlGroup, config);
            }
            // The empty check comes after the CDP objects have been handled, so that Force can
            // remove a container it just emptied.
            if (config.Force && helper.ContainerIsEmpty(containerDN))
            {
                helper.RemoveObject(containerDN);
            }
        }

        private IEnumerable<IGrouping<string, ICRLInfo>> GetCDPList(string containerDN, IEnumerable<ICRLInfo> crlList)
        {
            // The CDP name is the sanitized issuer. A missing key index or a key index of 0 uses
            // the bare name, while key index 2 gives "name(2)". Grouping on the full DN puts each
            // CRL of the same issuer and key into one object.
            return from crl in crlList
                   let keyIndex = crl.KeyIndex.HasValue ? crl.KeyIndex.Value : 0u
                   let issuedBy = helper.SanitizeCN(crl.IssuedBy)
                   let cdpName = keyIndex == 0 ? issuedBy : string.Format("{0}({1})", issuedBy, keyIndex)
                   let cdpDN = "CN=" + cdpName + "," + containerDN
                   group crl by cdpDN into crlGroup
                   select crlGroup;
        }

        private void UnpublishCDP(string crlDistrPointDN, IEnumerable<ICRLInfo> crlList, IPublishConfig config)
        {
            if (!helper.ObjectExist(crlDistrPointDN))
            {
                return;
            }

            var storedBaseCRL = helper.GetCRL(crlDistrPointDN, "certificateRevocationList").FirstOrDefault();
            if (storedBaseCRL != null)
            {
                // The stored base CRL is removed only if a supplied base CRL matches its Issuer,
                // ThisUpdate and NextUpdate. Otherwise it stays in place.
                var baseCRL = crlList.Where(x => (x.Type == CRLType.Base)
                    && x.Issuer == storedBaseCRL.Issuer
                    && x.ThisUpdate == storedBaseCRL.ThisUpdate
                    && x.NextUpdate == storedBaseCRL.NextUpdate).FirstOrDefault();
                if (baseCRL != null)
                {
                    helper.RemoveCRL(crlDistrPointDN, "certificateRevocationList");
                }
            }

            var deltaList = crlList.Where(x => x.Type == CRLType.Delta);

            if (deltaList.Any())
            {
                // Any supplied delta clears the whole delta attribute, whichever deltas are
                // stored.
                helper.RemoveCRL(crlDistrPointDN, "deltaRevocationList");
            }

            if (config.Force)
            {
                // The attributes are read back after the removals, so the CDP object is deleted
                // only when both are now empty.
                var baseCRLList = helper.GetCRL(crlDistrPointDN, "certificateRevocationList");
                var deltaCRLList = helper.GetCRL(crlDistrPointDN, "deltaRevocationList");
                if (!baseCRLList.Any() && !deltaCRLList.Any())
                {
                    helper.RemoveObject(crlDistrPointDN);
                }
            }
        }
    }
}
