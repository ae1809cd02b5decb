using System;
using System.Collections;
using System.Collections.Generic;
using System.Management.Automation;

namespace SybeTix.ArsPowerShellSnapIn.Data {

    #region PermissionInheritanceParameter
    /// <summary>
    /// Container class checking if the permissions retrieved from a remote server have to be
    /// inherited, explicit or both.
    /// </summary>
    public class PermissionInheritanceParameter {
		/// <summary>
		/// A flags value; "InheritedAndExplicit" sets both bits, so Inherited and Explicit are both
		/// true.
		/// </summary>
		private PermissionInheritanceType _inheritance;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="inheritance">Specifies <see cref="PermissionInheritanceType"/> parameter 
        /// that determines whether the Local Server returns only the permissions that are inherited 
        /// from the parent object, only the permissions explicitly defined on the object, or both.</param>
        public PermissionInheritanceParameter(PermissionInheritanceType inheritance) {
            _inheritance = inheritance;
        }
        /// <summary>
        /// Returns true if the specified <see cref="PermissionInheritanceType"/> parameter is set to Inherited.
        /// </summary>
        public bool Inherited {
            get {
                return ((_inheritance & PermissionInheritanceType.Inherited) != 0);
            }
        }
        /// <summary>
        /// Returns true if the specified <see cref="PermissionInheritanceType"/> parameter is set to Explicit.
        /// </summary>
        public bool Explicit {
            get {
                return ((_inheritance & PermissionInheritanceType.Explicit) != 0);
            }
        }
        /// <summary>
        /// Parses string inheritance parameter and constructs a new PermissionInheritanceParameter from it.
        /// </summary>
        /// <param name="inheritance">Inheritance parameter in a form of a string ("Inherited", "Explicit" or "InheritedAndExplicit").</param>
        /// <returns>A new PermissionInheritanceParameter constructed from the supplied string inheritance parameter.</returns>
        public static PermissionInheritanceParameter Parse(string inheritance) {
            // Matching ignores case. An unknown name throws ArgumentException, and a null string
            // throws ArgumentNullException.
            return new PermissionInheritanceParameter((PermissionInheritanceType)Enum.Parse(typeof(PermissionInheritanceType), inheritance, true));
        }
    }
    #endregion

    #region ArsPermissionCollection
    /// <summary>
    /// Container class for multiple <see cref="ArsPermission"/> objects
    /// </summary>
    public class ArsPermissionCollection : IEnumerable<ArsPermission> {
        /// <summary>
        /// Keeps insertion order and allows duplicates and nulls.
        /// </summary>
        private readonly List<ArsPermission> _permissions = new List<ArsPermission>();

        /// <summary>
        /// Returns the number of permissions in the collection
        /// </summary>
        public int Count {
            get {
                return _permissions.Count;
            }
        }
        /// <summary>
        /// Adds a permission to the collection.
        /// </summary>
        /// <param name="permission">Permission to be added to the collection.</param>
        public void Add(ArsPermission permission) {
            _permissions.Add(permission);
        }
        #region Interface IEnumerable<ArsPermission> implementation

        /// <summary>
        /// Provides enumeration interface for PowerShell.
        /// </summary>
        /// <returns><see cref="ArsPermission"/> object</returns>
        public IEnumerator<ArsPermission> GetEnumerator() {
			// Yields items lazily, so changing the collection while it is being enumerated throws.
			foreach ( ArsPermission permission in this._permissions ) {
                yield return permission;
            }
        }

        #endregion
        #region IEnumerable Members

        IEnumerator IEnumerable.GetEnumerator() {
            return GetEnumerator();
        }

        #endregion
    }
    #endregion
}
