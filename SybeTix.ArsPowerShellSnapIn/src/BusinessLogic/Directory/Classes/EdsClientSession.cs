using System.Security.Principal;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Classes;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.Classes
{
    /// <summary>
    /// Provides indexed properties for attributes defined in the edsAdminSession class.
    /// </summary>
    /// <remarks>
    /// Thread-safety: in general thread-safe. Resulting object is not thread-safe.
    /// </remarks>
    internal class EdsClientSession : EdsTopClass, IEdsClientSession
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="EdsClientSession"/> class.
        /// </summary>
        /// <param name="cache">Object cache.</param>
        /// <param name="reader">Multi-value attribute reader.</param>
        public EdsClientSession(IObjectCache cache, IMultiValueAttributeReader reader)
            : base(cache, reader)
        {
        }

        /// <summary>
        /// Gets claimed security identifier for a client session.
        /// </summary>
        public SecurityIdentifier ClientSid
        {
            get
            {
                // The attribute holds a binary SID read from offset 0. A missing value passes null
                // to the SecurityIdentifier constructor, which throws, and a value that is not
                // byte[] fails the cast.
                var client = (byte[])Cache.GetAttributeValue("edsvaClientSid");
                return new SecurityIdentifier(client, 0);
            }
        }
    }
}
