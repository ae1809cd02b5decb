/*
 * Stores ArsPermission items in an internal list in the order they were added, and exposes their
 * count, Add and enumeration. The non-generic GetEnumerator forwards to the generic one.
 */
using System.Collections;
using System.Collections.Generic;

namespace SybeTix.ArsPowerShellSnapIn.Data
{
    public class ArsPermissionCollection : IEnumerable<ArsPermission>
    {
        #region Permissions
        
        private readonly List<ArsPermission> _permissions = new List<ArsPermission>();

        public int Count
        {
            get { return _permissions.Count; }
        }

        public void Add(ArsPermission permission)
        {
            _permissions.Add(permission);
        }

        #endregion

        #region Public Methods

        public IEnumerator<ArsPermission> GetEnumerator()
        {
            // The list is read lazily, so calling Add while an enumeration is in progress makes
            // List's version check throw InvalidOperationException.
            foreach (ArsPermission permission in _permissions)
            {
                yield return permission;
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion
    }
}
