/*
 * Links a trustee SID and an access template to a securable object. The DNs are read-only, and the
 * securable object's GUID changes only through SetSecurableObjectGuid, because its property has no
 * setter.
 */
using System;
using System.Security.Principal;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.Classes
{
    public interface IEdsACEClass
    {
        bool IsSynchronizedWithAD { get; set; }
        string AccessTemplateDN { get; }
        Guid AccessTemplateGUID { get; set; }
        string SecurableObjectDN { get; }
        Guid SecurableObjectGuid { get; }
        SecurityIdentifier TrusteeSID { get; set; }

        void SetSecurableObjectGuid(Guid guid);
    }
}
