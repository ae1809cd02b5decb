using System.Collections.ObjectModel;

namespace SybeTixServer.Requests
{
    /// <summary>
    /// Represents a collection of <see cref="LookupItem"/> objects.
    /// </summary>
    public class LookupItemCollection : Collection<LookupItem>
    {
        #region Initialization

        /// <summary>
        /// Initializes a new instance of the <see cref="LookupItemCollection"/> class.
        /// </summary>
        public LookupItemCollection()
        : base()
        {
        }

        #endregion
        }
}
