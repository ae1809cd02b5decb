/*
 * Applies the user password given to a set-object command, for a directory whose server type is
 * Ars. Unlike the AD processor, it does not save the cache before setting the password on a new
 * object. It wraps the cached object as a user and sets the password directly. For a created
 * object with a non-empty password, it also clears the disabled flag.
 */
using System;

using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.Classes;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.SetObject
{
	internal class ArsPasswordProcessor : PasswordProcessor
	{
		public ArsPasswordProcessor(IClassFactory classFactory)
			: base(classFactory)
		{
		}

		public override void SetPassword(ISetObjectConfig config, IParameterCollection parameters, IObjectCache cache)
		{
			// An empty UserPassword parameter returns before the object is touched, so leaving the
			// password out leaves the account state as it was.
			if (!PasswordGiven(parameters))
			{
				return;
			}

			IUserClass user = ClassFactory.GetUser(cache);
			String password = GetPassword(parameters);
			user.SetPassword(password);

			// A null or empty password on creation skips this step, so AccountIsDisabled keeps
			// whatever value it was created with.
			if (config.IsCreation && !String.IsNullOrEmpty(password))
			{
				// When using ADSI provider, the user account is created in disabled state.
				// The account is enabled once a password has been set.
				user.AccountIsDisabled = false;
			}
		}

		#region Equality members
		public bool Equals(ArsPasswordProcessor obj)
		{
			// Two instances are equal when they hold the same class factory instance, compared by
			// reference.
			return !ReferenceEquals(null, obj) && ReferenceEquals(ClassFactory, obj.ClassFactory);
		}
		public override bool Equals(Object obj)
		{
			if (ReferenceEquals(null, obj))
				return false;
			if (ReferenceEquals(this, obj))
				return true;
			// The exact type check keeps a subclass instance from comparing equal to this type.
			if (obj.GetType() != typeof (ArsPasswordProcessor))
				return false;
			return Equals((ArsPasswordProcessor) obj);
		}
		public override Int32 GetHashCode()
		{
			// A constant hash stays consistent with Equals, since equal instances always produce
			// the same value.
			return (0);
		}
		#endregion Equality members
	}
}
