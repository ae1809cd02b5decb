/*
 * Holds an immutable snapshot of a directory object: DN, optional GUID, SID, NT account name and
 * object class. ObjectInformationListBuilder converts an array of server ObjectInformation by
 * passing each element, in order, to the injected IObjectInformationBuilder.
 */
using System;
using System.Security.Principal;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory
{
    public class ObjectInformationImpl : IObjectInformation
    {
        /// <summary>
        /// Nothing is checked here; null values are stored and returned exactly as given.
        /// </summary>
        public ObjectInformationImpl(string dn, Guid? guid, SecurityIdentifier sid, string ntAccountName, string objectClass)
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

        /// <summary>
        /// Null when the source carried no GUID.
        /// </summary>
        public Guid? Guid
        {
            get { return guid; }
        }

        public SecurityIdentifier Sid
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
        private readonly SecurityIdentifier sid;
        private readonly string ntAccountName;
        private readonly string objectClass;
    }

    public class ObjectInformationListBuilder : IObjectInformationListBuilder
    {
        public ObjectInformationListBuilder(IObjectInformationBuilder objectBuilder)
        {
            this.objectBuilder = objectBuilder;
        }

        public System.Collections.Generic.IEnumerable<IObjectInformation> CreateObjectInformationList(SybeTixServer.Common.Services.ObjectInformation[] xmlObjects)
        {
            var result = new System.Collections.Generic.List<IObjectInformation>();
            // A null array yields an empty list rather than null.
            if (xmlObjects != null)
            {
                foreach (var obj in xmlObjects)
                {
                    result.Add(objectBuilder.CreateObjectInformation(obj));
                }
            }
            return result;
        }
        
        private readonly IObjectInformationBuilder objectBuilder;
    }
}
