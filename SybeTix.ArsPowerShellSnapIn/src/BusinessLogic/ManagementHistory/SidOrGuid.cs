/*
 * Holder for either a SID or a GUID; ObjectIdentityBuilder fills one field and leaves the other
 * null.
 */
using System;
using System.Security.Principal;


namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory
{
    public class SidOrGuid
    {
        public SecurityIdentifier Sid;
        public Guid? Guid;
    }
}
