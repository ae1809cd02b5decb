/*
 * Base for the server-specific password processors. It holds the class factory they use to wrap a
 * cached object as a user, and it gives them shared helpers that test for and read the
 * UserPassword parameter.
 */
using System;

using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.Classes;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.SetObject
{
	internal abstract class PasswordProcessor : IPasswordProcessor
	{
		protected PasswordProcessor(IClassFactory classFactory)
		{
			this.classFactory = classFactory;
		}

		protected IClassFactory ClassFactory
		{
			get { return classFactory; }
		}

		protected static bool PasswordGiven(IParameterCollection parameters)
		{
			return !parameters.Get(ParameterId.UserPassword).IsEmpty;
		}

		protected static String GetPassword(IParameterCollection parameters)
		{
			// The 'as' cast yields null when the value is not a String. The subclasses'
			// String.IsNullOrEmpty check then skips re-enabling the account.
			return parameters.Get(ParameterId.UserPassword).Value as String;
		}

		public abstract void SetPassword(ISetObjectConfig config, IParameterCollection parameters, IObjectCache cache);

		private readonly IClassFactory classFactory;
	}
}
