using System;

using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.Classes;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.SetObject
{
	internal class AdPasswordProcessor : PasswordProcessor
	{
		public AdPasswordProcessor(IClassFactory classFactory)
			: base(classFactory)
		{
		}

		public override void SetPassword(ISetObjectConfig config, IParameterCollection parameters, IObjectCache cache)
		{
			if (!PasswordGiven(parameters))
			{
				return;
			}

			// For AD 'SetPassword' raises an error if it is called for a new object that has not been committed.
			// To prevent this error, the object is committed if the cmdlet instance is
			// the creation one.
			if (config.IsCreation)
			{
				// Commits the pending new object so that SetPassword runs against an object that
				// already exists in the directory.
				cache.Save();
			}

			IUserClass user = ClassFactory.GetUser(cache);
			String password = GetPassword(parameters);
			user.SetPassword(password);

			// An empty or null password leaves a newly created account disabled.
			if (config.IsCreation && !String.IsNullOrEmpty(password))
			{
				// When using ADSI provider, the user account is created in disabled state.
				// The account is enabled once a password has been set.
				user.AccountIsDisabled = false;
			}
		}

		#region Equality members
		/// <summary>
		/// Any non-null AdPasswordProcessor counts as equal, since this type carries no state of
		/// its own to compare.
		/// </summary>
		public bool Equals(AdPasswordProcessor obj)
		{
			return !ReferenceEquals(null, obj);
		}
		public override bool Equals(Object obj)
		{
			if (ReferenceEquals(null, obj))
				return false;
			if (ReferenceEquals(this, obj))
				return true;
			if (obj.GetType() != typeof (AdPasswordProcessor))
				return false;
			return Equals((AdPasswordProcessor) obj);
		}
		/// <summary>
		/// A constant hash code keeps equal instances hashing alike, at the cost of putting every
		/// instance in one bucket.
		/// </summary>
		public override Int32 GetHashCode()
		{
			return (0);
		}
		#endregion Equality members
	}
}
