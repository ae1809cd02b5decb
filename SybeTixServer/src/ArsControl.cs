/*
 * Describes a named control with one value and a value list, made through a swappable static
 * factory: Create checks the name, asks the current creator for an instance, and the two-argument
 * overload then sets Value.
 */
namespace SybeTixServer {
    using System.Collections.Generic;
    using System;
    public abstract class ArsControl: IDisposable, ICloneable {
        /// <summary>
        /// Shared process-wide and preset to the simple creator, so Create works without any setup.
        /// </summary>
        static	IArsControlCreate			creator = SimpleArsControlCreator.Instance;

		public abstract string		Name {get;}
		public abstract string		Value {get;set;}
		public abstract IList<string> Values {get;}

		public abstract ArsControl	Clone();

		public static ArsControl Create(string name) {
			if (name == null)
				throw new ArgumentNullException("name");
			if (name.Length == 0)
				throw new ArgumentException(ErrorStrings.ParamEmptyString, "name");
			ArsControl	control = creator.Create(name);
			return control;
		}

		public static ArsControl Create(string name, string value) {
			ArsControl	control = Create(name);
			control.Value = value;
			return control;
		}

		public static IArsControlCreate Creator {
			get {return creator;}
			set {
				if (value == null)
					throw new ArgumentNullException("value");
				creator = value;
			}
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
		/// Exact, case-sensitive match of Name against four fixed names; a null Name matches none
		/// and returns false.
		/// </summary>
		public virtual bool ShoudNotBeDumped() {
			if (this.Name == "73" ||
				this.Name == "77" ||
				this.Name == "81" ||
				this.Name == "85") 
				return true;
			return false;
		}
		
		~ArsControl() {
			Dispose(false);
			return;
		}
		
		protected ArsControl() {}
    }
} //namespace
