/*
 * Result holder for either a GUID or a distinguished name; ObjectIdentityBuilder fills only one of
 * the two fields.
 */
using System;


namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory
{
    public class GuidOrDN
    {
        public Guid? Guid;
        public string DN;
    }
}
