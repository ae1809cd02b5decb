/*
 * Presents an access template link, reading and writing its data through two views built on the
 * same object cache: the EdsTop view for predefined, disabled and link-flag values, and the EdsACE
 * view for the template, secured object and trustee. Getters that return objects build them from a
 * stored DN or SID through ObjectBuilder on every read, while setters store only the passed
 * object's GUID or SID.
 */
using SybeTix.ArsPowerShellSnapIn.BusinessLogic;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.Classes;
using System.Security.Principal;

namespace SybeTix.ArsPowerShellSnapIn.UI
{
    /// <summary>
    /// Represents Active Directory administration Template link
    /// object with properties from Eds* and Top classes.
    /// </summary>
    public class ATLinkObject : GenericActiveRolesObject
    {
        private readonly IEdsTopClass _edsTop;
        private readonly IEdsACEClass _edsACE;

        public ATLinkObject(IObjectCache objectInfo, IClassFactory classFactory, IOutputObjectBuilder objectBuilder) : base(objectInfo, classFactory, objectBuilder)
        {
            _edsTop = classFactory.GetEdsTop(objectInfo);
            _edsACE = classFactory.GetEdsACE(objectInfo);
        }

        protected IEdsTopClass EdsTop { get { return _edsTop; } }
        protected IEdsACEClass EdsACE { get { return _edsACE; } }

        public bool Predefined
        {
            get { return EdsTop.IsPredefined; }
        }

        public bool Disabled
        {
            get { return EdsTop.LinkDisabled; }
            set { EdsTop.LinkDisabled = value; }
        }

        public bool SynchronizedToAD
        {
            get { return EdsACE.IsSynchronizedWithAD; }
            set { EdsACE.IsSynchronizedWithAD = value; }
        }

        public LinkFlags AppliedTo
        {
            get { return EdsTop.LinkFlags; }
            set { EdsTop.LinkFlags = value; }
        }

        public AccessTemplateObject AccessTemplate
        {
            // The as-cast yields null when the DN builds something other than an
            // AccessTemplateObject; setting stores the template's Guid, and a null value throws.
            get { return ObjectBuilder.Build(EdsACE.AccessTemplateDN) as AccessTemplateObject; }
            set { EdsACE.AccessTemplateGUID = value.Guid; }
        }

        public string AccessTemplateDN
        {
            get { return EdsACE.AccessTemplateDN; }
        }

        public IGenericDirectoryObject DirectoryObject
        {
            // Returned uncast, so any object type the builder produces comes back.
            get { return ObjectBuilder.Build(EdsACE.SecurableObjectDN); }
        }

        public string DirectoryObjectDN
        {
            get { return EdsACE.SecurableObjectDN; }
        }

        public SecurityPrincipalObject Trustee
        {
            get { return ObjectBuilder.Build(EdsACE.TrusteeSID) as SecurityPrincipalObject; }
            // Stores only the principal's Sid; TrusteeSid writes the same view value without
            // needing a built object.
            set { EdsACE.TrusteeSID = value.Sid; }
        }

        /// <summary>
        /// Use that for adding unresolved Sids (like in AddACE cmd)
        /// </summary>
        public SecurityIdentifier TrusteeSid
        {
            get { return EdsACE.TrusteeSID; }
            set { EdsACE.TrusteeSID = value; }
        }
    }
}
