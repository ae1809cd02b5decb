using System;
using System.Security;
using SybeTix.ArsPowerShellSnapIn.Utility;

namespace SybeTix.ArsPowerShellSnapIn.DirectoryAccess
{
    public class DirectoryCredential
    {
        private readonly String _user;
        private readonly String _shortUserName;
        private readonly String _domain;
        private readonly SecureString _password;
        private readonly bool _useGC;

        public DirectoryCredential()
        {
        }

        public DirectoryCredential(String user, SecureString password)
        {
            if (String.IsNullOrEmpty(user))
                return;

            _user = user;
            _password = password;

            // determine if the user input has the DOMAIN\ portion or not.
            String[] credSplit = _user.Split(new[] { '\\' });

            // For "CORP\jdoe", Domain is "CORP" and User is "jdoe". Without a backslash, Domain
            // stays null and User equals the full input.
            if (credSplit.Length > 1)
            {
                _domain = credSplit[0];
                _shortUserName = credSplit[1];
            }
            else
            {
                _shortUserName = _user;
            }
        }

        public DirectoryCredential(String user, SecureString password, bool useGC)
        {
            if (String.IsNullOrEmpty(user))
                return;

            _user = user;
            _password = password;

            // determine if the user input has the DOMAIN\ portion or not.
            String[] credSplit = _user.Split(new[] { '\\' });

            if (credSplit.Length > 1)
            {
                _domain = credSplit[0];
                _shortUserName = credSplit[1];
            }
            else
            {
                _shortUserName = _user;
            }

            // _useGC is set only by this constructor; the others leave it false.
            _useGC = useGC;
        }

        public String FullUserName
        {
            get { return _user; }
        }

        public SecureString Password
        {
            get { return _password; }
        }

        public String User
        {
            get { return _shortUserName; }
        }

        public String Domain
        {
            get { return _domain; }
        }

        public String GetNonSecurePassword()
        {
            // Converts the stored SecureString into an ordinary string through
            // QConvert.ToPlainString.
            return QConvert.ToPlainString(_password);
        }
    }
}
