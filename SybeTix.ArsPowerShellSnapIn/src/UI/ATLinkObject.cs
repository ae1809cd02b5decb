/*
 * Presents a link that ties an access template, a directory object and a trustee together. Two
 * views from the class factory share the object's cache. The EdsTop view holds the predefined,
 * disabled and applied-to flags, and the EdsACE view holds the template, target and trustee
 * references. Referenced objects are built again on each read through the output object builder.
 */
using SybeTix.ArsPowerShellSnapIn.BusinessLogic;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Classes;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services;

namespace SybeTix.ArsPowerShellSnapIn.UI
{
    public class ATLinkObject : GenericActiveRolesObject
    {
        private readonly IEdsTopClass _edsTop;
        private readonly IEdsACEClass _edsACE;

        public ATLinkObject(IObjectCache objectInfo, IClassFactory classFactory, IOutputObjectBuilder objectBuilder) : base(objectInfo, classFactory, objectBuilder)
        {
            _edsTop = classFactory.GetEdsTop(objectInfo);
            _edsACE = classFactory.GetEdsACE(objectInfo);
        }
        protected IEdsTopClass EdsTop
        {
            get { return _edsTop; }
        }

        protected IEdsACEClass EdsACE
        {
            get { return _edsACE; }
        }

        public bool Predefined
        {
            get { return this.EdsTop.IsPredefined; }
        }

        public bool Disabled
        {
            get { return this.EdsTop.LinkDisabled; }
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
            // The template is read by DN but written by GUID: the getter builds from
            // AccessTemplateDN, and the setter stores the given template's Guid, so the value must
            // not be null.
            get { return ObjectBuilder.Build(EdsACE.AccessTemplateDN) as AccessTemplateObject; }
            set { EdsACE.AccessTemplateGUID = value.Guid; }
        }

        public string AccessTemplateDN
        {
            get { return EdsACE.AccessTemplateDN; }
        }

        public GenericDirectoryObject DirectoryObject
        {
            get { return ObjectBuilder.Build(EdsACE.SecurableObjectDN); }
        }

        public string DirectoryObjectDN
        {
            get { return EdsACE.SecurableObjectDN; }
        }

        public SecurityPrincipalObject Trustee
        {
            // The as cast gives null when the SID resolves to an object that is not a
            // SecurityPrincipalObject.
            get { return ObjectBuilder.Build(EdsACE.TrusteeSID) as SecurityPrincipalObject; }
            set { EdsACE.TrusteeSID = value.Sid; }
        }

        public System.Security.Principal.SecurityIdentifier TrusteeSid
        {
            get { return EdsACE.TrusteeSID; }
            // Writes the same EdsACE TrusteeSID as the Trustee setter, without building an object.
            set { EdsACE.TrusteeSID = value;}
        }
    }
}
