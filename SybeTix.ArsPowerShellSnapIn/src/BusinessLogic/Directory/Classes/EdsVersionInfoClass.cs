/*
 * Exposes the four version number components of a version-info object, each read from the cache by
 * unboxing to int. A missing or non-int attribute throws.
 */
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services;
using NLog;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.Classes
{
    public class EdsVersionInfoClass : EdsTopClass, IEdsVersionInfoClass
    {
        public EdsVersionInfoClass(IObjectCache cache, IMultiValueAttributeReader reader)
          : base(cache, reader)
        {
        }

        #region IEdsVersionInfoClass members

        /// <summary>
        /// The major, minor, maintenance and build numbers are separate attributes, so reading all
        /// four means four cache lookups.
        /// </summary>
        public int EdsvaMajorVersion
        {
            get { return (int)Cache.GetAttributeValue("edsvaMajorVersion"); }
        }

        public int EdsvaMinorVersion
        {
            get { return (int)Cache.GetAttributeValue("edsvaMinorVersion"); }
        }

        public int EdsvaMaintenanceRelease
        {
            get { return (int)Cache.GetAttributeValue("edsvaMaintenanceRelease"); }
        }

        public int EdsvaBuildNumber
        {
            get { return (int)Cache.GetAttributeValue("edsvaBuildNumber"); }
        }

        #endregion
    }
}
