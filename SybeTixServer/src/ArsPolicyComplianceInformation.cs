/*
 * Describes one policy compliance result for an attribute, with its type, policy object, entry
 * name, message and whether it can be fixed; instances come from a static factory.
 */
namespace SybeTixServer {
    using System;

    public abstract class ArsPolicyComplianceInformation: IDisposable, ICloneable {
        /// <summary>
        /// Null until Creator is set; the setter refuses null, so once assigned it stays usable for
        /// Create.
        /// </summary>
        static	IArsPolicyComplianceInformationCreate	creator;

        public abstract string AttributeName { get; set; }
        public abstract ArsPolicyComplianceInformationType Type { get; set; }
        public abstract Guid PolicyObjectID { get; set; }
        public abstract string PolicyEntryName { get; set; }
        public abstract string Message { get; set; }
        public abstract bool CanFix { get; set; }

        public abstract ArsPolicyComplianceInformation Clone();

        public static IArsPolicyComplianceInformationCreate Creator {
            get {return creator;}
            set {
                if (value == null)
                    throw new ArgumentNullException("value");
                creator = value;
            }
        }

        public static ArsPolicyComplianceInformation Create() {
            return creator.Create();
        }

        object ICloneable.Clone() {
            return this.Clone();
        }

        public void Dispose() {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void		Dispose(bool disposing) {}

        /// <summary>
        /// Runs only if Dispose was not called, passing false so overrides can tell finalization
        /// apart from explicit disposal.
        /// </summary>
        ~ArsPolicyComplianceInformation() {
            Dispose(false);
            return;
        }
		
        protected ArsPolicyComplianceInformation() {}
    }
} //namespace
