/*
 * Copies workflow ObjectInformation and InitiatorInformation records into the snap-in's own
 * read-only types. The object form carries DN, GUID, SID, NT account string and object class. The
 * principal form adds host, site and the IsDSAdmin flag. ObjectInformationImpl holds the object
 * form, and its properties return the constructor arguments unchanged.
 */
using System;
using SybeTixServer.Workflow;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory
{
	public class ObjectInformationBuilder : IObjectInformationBuilder
	{
		#region IObjectInformationBuilder Members

		public IObjectInformation CreateObjectInformation(ObjectInformation info)
		{
			// The workflow NTAccountString is exposed as the NTAccountName property.
			return new ObjectInformationImpl(info.DN, info.ObjectGuid, info.ObjectSid, info.NTAccountString, info.ObjectClass);
		}

		public IPrincipalInformation CreatePrincipalInformation(InitiatorInformation info)
		{
			return new PrincipalInformationImpl(info.DN, info.ObjectGuid, info.ObjectSid, info.NTAccountString, info.ObjectClass, info.Host, info.Site, info.IsDSAdmin);
		}
		#endregion
	}

	public class ObjectInformationImpl : IObjectInformation
	{
		public ObjectInformationImpl(string dn, Guid? guid, System.Security.Principal.SecurityIdentifier sid, string ntAccountName, string objectClass)
		{
			this.dn = dn;
			this.guid = guid;
			this.sid = sid;
			this.ntAccountName = ntAccountName;
			this.objectClass = objectClass;
		}

		public string DN
		{
			get { return dn; }
		}

		public Guid? Guid
		{
			get { return guid; }
		}

		public System.Security.Principal.SecurityIdentifier Sid
		{
			get { return sid; }
		}

		public string NTAccountName
		{
			get { return ntAccountName; }
		}

		public string ObjectClass
		{
			get { return objectClass; }
		}

		private readonly string dn;
		private readonly Guid? guid;
		private readonly System.Security.Principal.SecurityIdentifier sid;
		private readonly string ntAccountName;
		private readonly string objectClass;
	}
}
