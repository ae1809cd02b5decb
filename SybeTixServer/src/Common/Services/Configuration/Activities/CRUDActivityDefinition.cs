using SybeTixServer.XmlObjects;


namespace SybeTixServer.Common.Services.Configuration.Activities
{
    /// <summary>
    /// Serves as a common base for create, read, update, and delete activities.
    /// </summary>
    public abstract class CRUDActivityDefinition : ActivityDefinition
    {
        /// <summary>
        /// Defines specific settings for the activity.
        /// </summary>
        public CRUDSettings Settings { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="CRUDActivityDefinition"/> class.
        /// </summary>
        protected CRUDActivityDefinition()
        {
            this.Settings = new CRUDSettings();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CRUDActivityDefinition"/> class
        /// based on the <see cref="XmlCRUDActivityDefinition"/> object.
        /// </summary>
        /// <param name="obj">The object that provides input to initialize the instance.</param>
        protected CRUDActivityDefinition(XmlCRUDActivityDefinition obj)
        {
            this.Description = obj.Description;
            // A missing Settings element becomes a fresh default so callers never see null
            // Settings.
            this.Settings = obj.Settings ?? new CRUDSettings();
        }

        /// <summary>
        /// Copies the common activity settings into the specified <see cref="XmlCRUDActivityDefinition"/> object.
        /// </summary>
        /// <param name="obj">The object to fill in.</param>
        protected void PutToXmlObject(XmlCRUDActivityDefinition obj)
        {
            obj.Description = this.Description;
            // Settings is passed by reference, so the XML object and this definition share one
            // instance.
            obj.Settings = this.Settings;
        }
    }
}
