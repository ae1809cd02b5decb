using System.Security.Principal;
using System.Linq;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory;
using SybeTix.ArsPowerShellSnapIn.DirectoryAccess;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.Classes
{
    /// <summary>
    /// Wraps an object cache with the SID and account name views that security principals share.
    /// </summary>
    public class SecurityPrincipalClass : CommonProperties, ISecurityPrincipalClass
    {
        public SecurityPrincipalClass(IObjectCache cache, IMultiValueAttributeReader reader,
            IDirectory directory)
            : base(cache, reader)
        {
            this._directory = directory;
        }
        private readonly IDirectory _directory;

        /// <summary>
        /// Gets the security identifier of the object. This property is a calculated one.
        /// That is the <see cref="ICommonProperties.ObjectSid"/> returns the binary security
        /// identifier as stored in Active Directory, while this property returns the
        /// High-level class wrapper for Win32 SID functions.
        /// </summary>
        /// <value>
        /// The security identifier.
        /// </value>
        public SecurityIdentifier Sid
        {
            get
            {
                var objectSid = Cache.GetAttributeValue("objectSid") as byte[];
                // The binary SID starts at offset 0 of the stored bytes. A missing attribute gives
                // null rather than throwing.
                return objectSid == null ? null : new SecurityIdentifier(objectSid, 0);
            }
        }

        /// <summary>
        /// Gets or sets the pre-Windows 2000 logon NT4Account for this object.
        /// </summary>
        /// <value>
        /// The pre-W2K logon NT4Account.
        /// </value>
        public string LogonName
        {
            get
            {
                return Cache.GetAttributeValue("sAMAccountName") as string;
            }
            set
            {
                Cache.SetAttributeValue("sAMAccountName", value);
            }
        }

        /// <summary>
        /// Gets the NT-Account equivalent name for this object.
        /// </summary>
        /// <value>
        /// The NT4Account.
        /// </value>
        public string NTAccountName
        {
            get
            {
                // The precomputed account name is looked up among the cached attributes directly,
                // without a directory call.
                var value = Cache.AttributesInCache
                    .Where(attr => attr.Name == "psvaAccountName")
                    .Select(attr => attr.Value).FirstOrDefault() as string;

                // Prefer the cached account name
                if (value != null)
                    return value;

                // Falls back to translating the SID through the directory. This is a round trip,
                // and it depends on Sid being non-null.
                return _directory.NameTranslate.TranslateSid(Sid).NTAccountName;
            }
        }
    }
}
