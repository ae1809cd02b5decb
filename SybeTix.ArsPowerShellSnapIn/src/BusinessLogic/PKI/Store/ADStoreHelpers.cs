/*
 * Chooses the directory attribute that holds an object's certificates. It returns cACertificate
 * when the objectClass values include certificationAuthority, in any letter case; otherwise,
 * including when objectClass is absent, it returns userCertificate.
 */
using SybeTix.ArsPowerShellSnapIn.Utility;
using System;
using System.Linq;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.PKI.Store
{
    class ADStoreHelpers : IADCertificateStoreHelpers
    {
        public string GetCertificatesAttribute(IObjectCache targetObject)
        {
            // figure out the right objectclasses
            var ocs = targetObject.GetAttributeValue("objectClass");
            if (ocs == null)
            {
                return "userCertificate";
            }

            // Each value is cast to string, so a non-string element throws while Any enumerates.
            var names = ((object[])QConvert.ToArray(ocs)).Cast<string>();
            if(!names.Any(c => string.Equals("certificationAuthority", c, StringComparison.InvariantCultureIgnoreCase)))
            {
                return "userCertificate";
            }

            return "cACertificate";
        }
    }
}
