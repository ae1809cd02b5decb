/*
 * Describes the principal who initiated an operation. It adds host, site and a DS admin flag to
 * the object snapshot, and the base class stores the five shared object fields.
 */
using System;
using System.Security.Principal;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory
{
    public class PrincipalInformationImpl : ObjectInformationImpl, IPrincipalInformation
    {
        /// <summary>
        /// Host and site are stored as given; null is accepted.
        /// </summary>
        public PrincipalInformationImpl(string dn, Guid? guid, SecurityIdentifier sid, string ntAccountName, string objectClass, string host, string site, bool isDSAdmin)
            : base(dn, guid, sid, ntAccountName, objectClass)
        {
            this.host = host;
            this.site = site;
            this.isDSAdmin = isDSAdmin;
        }
        
        public string Host
        {
            get { return host; }
        }

        public string Site
        {
            get { return site; }
        }

        public bool IsDSAdmin
        {
            get { return isDSAdmin; }
        }
        
        private readonly string host;
        private readonly string site;
        private readonly bool isDSAdmin;
    }
}
