using System;

namespace SybeTixServer
{
    /// <summary>
    /// Represents a directory object found in an ArsDirectorySearcher.FindOne or ArsDirectorySearcher.FindAll method invocation.
    /// </summary>
    public abstract class SearchResult : ArsAttributeCollection, IDisposable
    {
        /// <summary>
        /// One factory is shared by all search results.
        /// </summary>
        private static ISearchResultCreate creator;
        /// <summary>
        /// Gets or sets a DN of the directory object.
        /// </summary>
        public abstract string DN { get; set; }

        /// <summary>
        /// Initializes a new instance of the search result.
        /// </summary>
        public SearchResult()
        {
        }

        /// <summary>
        /// Creates a new instance of the search result.
        /// </summary>
        public static SearchResult Create()
        {
            // Creator must be assigned before this is called, because creator stays null until
            // then and the call throws NullReferenceException.
            return creator.Create();
        }

        /// <summary>
        /// Gets or sets method for creating instances of the search result.
        /// </summary>
        public static ISearchResultCreate Creator
        {
            set 
            {
                // Once set, the factory can be replaced but never cleared back to null.
                if(value == null)
                {
                    throw new ArgumentNullException("value");
                }

                creator = value;
            }
            get
            {
                return creator;
            }
        }
        #region IDisposable Members

        /// <summary>
        /// Frees SearchResult resources when it's no longer required.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            // Runs after Dispose(true) so the finalizer does not call Dispose(false) again on an
            // object that is already cleaned up.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Virtual method to be overridden by derived class to enable it to customize
        /// it's own SearchResult resources cleaning.
        /// </summary>
        /// <param name="disposing">True when called from Dispose, false when called from the finalizer</param>
        protected virtual void Dispose(bool disposing)
        {
            //Base class does not have any extended object to be customized.
            //Derived class, which contains other objects should use it's 
            //own Dispose method to do customized objects clean up.
        }

        
        #endregion
        /// <summary>
        /// Free the directory search result when it's out of scope.
        /// </summary>
        ~SearchResult()
        {
            // False tells overrides that other managed objects may already be finalized.
            Dispose(false);
        }
    }
}
