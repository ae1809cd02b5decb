/*
 * Declares an abstract string-returning directory lookup API. Deriving from MarshalByRefObject
 * lets callers use instances by reference across application domain boundaries.
 */
using System;

namespace SybeTixServer.Common.Services.Configuration
{
    public abstract class ArsDirectoryObject : MarshalByRefObject
    {
        public abstract string GetObjectAttributes(string objectDN);

        public abstract string GetApproversOfOperation(string operationID);

        public abstract string GetAttributeDisplayName(string objectClass, string ldapDisplayName);

        public abstract string GetClassDisplayName(string objectClass);

        public abstract string GetDNBySid(string objectSidString);
    }
}
