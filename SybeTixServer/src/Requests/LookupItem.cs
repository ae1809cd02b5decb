using System;
using System.Security.Principal;

namespace SybeTixServer.Requests
{
    /// <summary>
    /// Represents the result of resolving an identifier to an AD object.
    /// </summary>
    public class LookupItem : ICloneable
    {
        #region Private Members

        /// <summary>
        /// Every reference field starts null, and Status starts at the enum's zero value, until it
        /// is assigned.
        /// </summary>
        private NTAccount _account;

        private string _dn;

        private string _objectClass;

        /// <summary>
        /// Nullable, so a missing GUID is null and is not confused with Guid.Empty.
        /// </summary>
        private Guid? _guid;

        private SecurityIdentifier _sid;

        private LookupItemStatus _status;

        private string _namingContext;

        #endregion
        #region Initialization

        /// <summary>
        /// Initializes a new instance of the <see cref="LookupItem"/> class.
        /// </summary>
        public LookupItem()
        {
        }

        #endregion
        #region Properties

        /// <summary>
        /// Specifies the account name of the object that the information is returned for.
        /// </summary>
        public NTAccount NTAccount
        {
            get
            {
                return _account;
            }
            set
            {
                _account = value;
            }
        }

        /// <summary>
        /// Specifies the distinguished name of the object that the information is returned for.
        /// </summary>
        public string DN
        {
            get
            {
                return _dn;
            }
            set
            {
                _dn = value;
            }
        }

        public string NamingContext
        {
            get
            {
                return _namingContext;
            }
            set
            {
                _namingContext = value;
            }
        }

        /// <summary>
        /// Specifies the object class of the object that the information is returned for.
        /// </summary>
        public string ObjectClass
        {
            get
            {
                return _objectClass;
            }
            set
            {
                _objectClass = value;
            }
        }

        /// <summary>
        /// Specifies the globally unique identifier of the object that the information is returned for.
        /// </summary>
        public Guid? Guid
        {
            get
            {
                return _guid;
            }
            set
            {
                _guid = value;
            }
        }

        /// <summary>
        /// Specifies the security identifier of the object that the information is returned for.
        /// </summary>
        public SecurityIdentifier Sid
        {
            get
            {
                return _sid;
            }
            set
            {
                _sid = value;
            }
        }

        /// <summary>
        /// Specifies additional information on the result of resolving a name to an AD object.
        /// </summary>
        public LookupItemStatus Status
        {
            get
            {
                return _status;
            }
            set
            {
                _status = value;
            }
        }

        #endregion
        #region ICloneable

        /// <summary>
        /// The explicit ICloneable implementation lets the public Clone return LookupItem instead
        /// of object.
        /// </summary>
        object ICloneable.Clone()
        {
            return this.Clone();
        }

        #endregion
        #region Methods

        /// <summary>
        /// Creates a copy of the item.
        /// </summary>
        public LookupItem Clone()
        {
            // Shallow copy: the copy shares the NTAccount and SecurityIdentifier objects instead
            // of duplicating them. Both are immutable .NET types, so neither item can change those
            // values for the other. Setting a property on either item afterwards affects only that
            // item.
            LookupItem clone = new LookupItem();
            clone.NTAccount = this.NTAccount;
            clone.DN = this.DN;
            clone.ObjectClass = this.ObjectClass;
            clone.NamingContext = this.NamingContext;
            clone.Guid = this.Guid;
            clone.Sid = this.Sid;
            clone.Status = this.Status;
            return clone;
        }

        #endregion
        }
}
