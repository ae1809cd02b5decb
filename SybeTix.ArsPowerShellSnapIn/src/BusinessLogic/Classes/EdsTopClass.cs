using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Classes
{
    /// <summary>
    /// Provides indexed properties for attributes defined in the edsTop class.
    /// </summary>
    /// <remarks>
    /// Thread-safety: in general thread-safe. Resulting object is not thread-safe.
    /// </remarks>
    public class EdsTopClass : CommonProperties, IEdsTopClass
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="EdsTopClass"/> class.
        /// </summary>
        /// <param name="cache">Object cache.</param>
        /// <param name="reader">Multi-value attribute reader.</param>
        public EdsTopClass(IObjectCache cache, IMultiValueAttributeReader reader)
            : base(cache, reader)
        {
        }

        /// <summary>
        /// Gets a Boolean value that indicates whether the extension container is built-in.
        /// </summary>
        public bool IsPredefined
        {
            get
            {
                // The attribute must be present, because unboxing a null value to bool throws.
                return (bool)Cache.GetAttributeValue("edsaIsPredefined");
            }
        }

        /// <summary>
        /// Gets or sets a Boolean value that indicates whether the extension container is disabled.
        /// </summary>
        public bool LinkDisabled
        {
            // A missing value reads as false.
            get { return (bool?)Cache.GetAttributeValue("edsaLinkDisabled") ?? false; }
            set { Cache.SetAttributeValue("edsaLinkDisabled", value); }
        }

        /// <summary>
        /// Gets or sets link flags for the extension container.
        /// </summary>
        public LinkFlags LinkFlags
        {
            get
            {
                object linkFlags = Cache.GetAttributeValue("edsaLinkFlags");
                // A missing value reads as LinkFlags.This; a present value must be boxed as the
                // enum's underlying type, or the unboxing cast throws.
                return linkFlags == null
                           ? LinkFlags.This
                           : (LinkFlags)linkFlags;
            }

            set { Cache.SetAttributeValue("edsaLinkFlags", (int)value); }
        }
    }
}
