/*
 * Copies server-side object and initiator information into the snapshot types used by the
 * management-history model.
 */
using SybeTixServer.Common.Services;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory
{
    public class ObjectInformationBuilder : IObjectInformationBuilder
    {
        public IObjectInformation CreateObjectInformation(ObjectInformation info)
        {
            return new ObjectInformationImpl(info.DN, info.ObjectGuid, info.ObjectSid, info.NTAccountString, info.ObjectClass);
        }

        public IPrincipalInformation CreatePrincipalInformation(InitiatorInformation info)
        {
            // The five shared fields are read through an ObjectInformation cast; host, site and
            // the DS admin flag come from the initiator itself.
            return new PrincipalInformationImpl(((ObjectInformation)info).DN, ((ObjectInformation)info).ObjectGuid, ((ObjectInformation)info).ObjectSid, ((ObjectInformation)info).NTAccountString, ((ObjectInformation)info).ObjectClass, info.Host, info.Site, info.IsDSAdmin);
        }
    }
}
