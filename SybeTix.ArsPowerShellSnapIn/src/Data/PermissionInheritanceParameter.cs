/*
 * Wraps a PermissionInheritanceType flags value and reports whether it contains the Inherited and
 * Explicit flags; Parse builds one from text.
 */
using System;
using Microsoft.Practices.Unity;

namespace SybeTix.ArsPowerShellSnapIn.Data
{
    public class PermissionInheritanceParameter
    {
        #region Private Members

        private PermissionInheritanceType _inheritance;

        #endregion

        #region Constructors

        public PermissionInheritanceParameter(PermissionInheritanceType inheritance)
        {
            _inheritance = inheritance;
        }

        #endregion

        #region Public Methods

        public bool Inherited
        {
            // The Inherited and Explicit tests are independent, so a single value can report both
            // as true.
            get { return ((_inheritance & PermissionInheritanceType.Inherited) != 0); }
        }

        public bool Explicit
        {
            get { return ((_inheritance & PermissionInheritanceType.Explicit) != 0); }
        }

        public static PermissionInheritanceParameter Parse(string inheritance)
        {
            // The parse ignores case and accepts comma-separated names, so 'inherited, explicit'
            // sets both flags. An unknown name throws ArgumentException.
            PermissionInheritanceType inheritType = (PermissionInheritanceType)Enum.Parse(typeof(PermissionInheritanceType), inheritance, true);

            return new PermissionInheritanceParameter(inheritType);
        }

        #endregion
    }
}
