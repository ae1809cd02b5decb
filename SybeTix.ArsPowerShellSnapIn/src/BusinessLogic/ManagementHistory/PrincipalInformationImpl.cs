/*
 * Extends object information with host, site and an IsDSAdmin flag for a principal. The first five
 * constructor arguments go to the base class; the other three are stored here and exposed
 * read-only.
 */
using System;
using System.Security.Principal;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory
{
	public class PrincipalInformationImpl :
		ObjectInformationImpl,
		IPrincipalInformation
	{
		private readonly string host;
		private readonly string site;
		private readonly bool isDSAdmin;

		public PrincipalInformationImpl(string dn, Guid? guid, SecurityIdentifier sid, string ntAccountName, string objectClass, string host, string site, bool isDSAdmin)
			: 
				base(dn, guid, sid, ntAccountName, objectClass)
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
	}
}
