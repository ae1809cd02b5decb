using System.DirectoryServices;
using System.Security;
using SybeTix.ArsPowerShellSnapIn.Utility;

namespace SybeTix.ArsPowerShellSnapIn.DirectoryAccess
{
    /// <summary>
    /// Directory credential used for directory operations
    /// </summary>
	public class DirectoryCredential
	{
		private readonly string _user;
		private readonly string _shortUserName;
		private readonly string _domain;
        private readonly SecureString _password;
        private readonly bool _useGC;

        /// <summary>
        /// Empty credential: every field is null, so the bind uses the current logon.
        /// </summary>
        public DirectoryCredential()
		{ }

		public DirectoryCredential(string user, SecureString password)
		{
			// A null or empty user leaves every field null, and the password is dropped too.
			if (string.IsNullOrEmpty(user))
				return;
			_user = user;
			_password = password;
			// The user may be "DOMAIN\name"; without a backslash the whole name is the
			// short user name. Text after a second backslash is dropped.
			var nameParts = _user.Split('\\');
			_domain = nameParts.Length > 1 ? nameParts[0] : null;
			_shortUserName = nameParts.Length > 1 ? nameParts[1] : nameParts[0];
		}

        public DirectoryCredential(string user, SecureString password, bool useGC)
        {
            if (string.IsNullOrEmpty(user))
                return;
            _user = user;
            _password = password;
            var nameParts = _user.Split('\\');
            _domain = nameParts.Length > 1 ? nameParts[0] : null;
            _shortUserName = nameParts.Length > 1 ? nameParts[1] : nameParts[0];
            _useGC = useGC;
        }

		/// <summary>
		/// The name as given, for example "CORP\jdoe"; User and Domain hold the split parts.
		/// </summary>
		public string FullUserName
		{
			get { return _user; }
		}
        
        /// <summary>
        /// Password as a secure string
        /// </summary>
        public SecureString Password
		{
			get { return _password; }
		}

        public string User
		{
			get { return _shortUserName; }
		}

		public string Domain
		{
			get { return _domain; }
		}

        /// <summary>
        /// Returns the password as a plain string, which then lives in ordinary memory.
        /// </summary>
        public string GetNonSecurePassword()
        {
            return _password.ToPlainString();
        }
	}
}
