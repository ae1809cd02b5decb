using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Classes;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic
{
    /// <summary>
    /// Search root and new-object container are both EdsaActiveDirectoryDN, so default searches
    /// start where new objects are created.
    /// </summary>
    public class ArsDirectoryInfo : DirectoryInfo
    {
        public ArsDirectoryInfo(IRootDSE rootDSE) : base(rootDSE)
        {
        }

        /// <summary>
        /// Gets the default container for storing new Active Directory objects.
        /// </summary>
        public override string ActiveDirectoryContainer
        {
            get { return RootDSE.EdsaActiveDirectoryDN; }
        }

        /// <summary>
        /// Gets the default search context of the source objects.
        /// </summary>
        public override string DefaultSearchContext
        {
            get { return RootDSE.EdsaActiveDirectoryDN; }
        }
    }
}
