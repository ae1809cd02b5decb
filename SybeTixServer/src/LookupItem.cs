using System;
using System.Security.Principal;

namespace SybeTixServer.Requests
{
	/// <summary>
	/// One account lookup entry: the input identifiers together with the resolved values and the
	/// result status.
	/// </summary>
	public class LookupItem : ICloneable
	{
		public LookupItem()
		{
		}

		// The name of an object in NT4 DC-scoped form ("DC\SAMAccountName").
		public NTAccount NTAccount
		{
			get;
			set;
		}

		// Distinguished name of an object.
		public string DN
		{
			get;
			set;
		}

		// The naming context that the object belongs to.
		public string NamingContext
		{
			get;
			set;
		}

		// True if the object belongs to a "Deleted Objects" container, false otherwise.
		public bool IsDeletedObjectsNC
		{
			get;
			set;
		}

		// Object class of an object.
		public string ObjectClass
		{
			get;
			set;
		}

		// objectGUID of an object as a Guid value.
		public Guid? Guid
		{
			get;
			set;
		}

		// objectSid of an object as a SecurityIdentifier.
		public SecurityIdentifier Sid
		{
			get;
			set;
		}

		// Distinguished name of the parent container where an object was located at the time
		// when the object was deleted. Well-known container such as "BUILTIN" is represented
		// by "\" name component.
		public string LastKnownParent
		{
			get;
			set;
		}

		public LookupItemStatus Status
		{
			get;
			set;
		}

        public bool IsDeleted
        {
            get;
            set;
        }

        object ICloneable.Clone()
		{
			return this.Clone();
		}

		/// <summary>
		/// Shallow copy: NTAccount and Sid are copied as references, and the other fields are
		/// strings or values.
		/// </summary>
		public LookupItem Clone()
		{
			return new LookupItem
			{
				NTAccount = this.NTAccount,
				DN = this.DN,
				ObjectClass = this.ObjectClass,
				NamingContext = this.NamingContext,
				IsDeletedObjectsNC = this.IsDeletedObjectsNC,
				Guid = this.Guid,
				Sid = this.Sid,
				LastKnownParent = this.LastKnownParent,
				Status = this.Status,
                IsDeleted = this.IsDeleted
			};
		}
	}
}
