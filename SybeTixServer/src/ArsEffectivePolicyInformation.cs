/*
 * Describes one effective policy entry for an attribute, carrying its type, policy object, entry
 * name and values, created through a static factory that callers must install first.
 */
namespace SybeTixServer {
    using System.Collections.Generic;
    using System;

    public abstract class ArsEffectivePolicyInformation: IDisposable, ICloneable {
        /// <summary>
        /// Holds no creator until Creator is assigned, so that assignment has to come before any
        /// call to Create.
        /// </summary>
        static	IArsEffectivePolicyInformationCreate	creator;
		
        public abstract string AttributeName { get; set; }
		public abstract ArsEffectivePolicyInformationType Type { get; set; }
        public abstract Guid PolicyObjectID { get; set; }
        public abstract string PolicyEntryName { get; set; }
		public abstract IList<string> Values { get; set; }
        public abstract string Value { set; }

		public abstract ArsEffectivePolicyInformation Clone();

        public static IArsEffectivePolicyInformationCreate Creator {
			get {return creator;}
			set {
				if (value == null)
					throw new ArgumentNullException("value");
				creator = value;
			}
		}

		public static ArsEffectivePolicyInformation Create() {
			return creator.Create();
		}

		object ICloneable.Clone() {
			return this.Clone();
		}

		/// <summary>
		/// Runs cleanup with disposing true and suppresses the finalizer, which otherwise calls
		/// Dispose(false) later.
		/// </summary>
		public void Dispose() {
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void		Dispose(bool disposing) {}

		~ArsEffectivePolicyInformation() {
			Dispose(false);
			return;
		}
		
		protected ArsEffectivePolicyInformation() {}
    }
} //namespace
