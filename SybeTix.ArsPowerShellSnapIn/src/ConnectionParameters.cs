/*
 * Holds the settings for opening a directory connection. ServiceName, UseSSL and IsAdam can change
 * after construction, while UseArs and UseGlobalCatalog are fixed by the constructor. The two
 * helpers turn the stored NetworkCredential into user name and password strings, returning null
 * when nothing usable is set.
 */
using System.Net;
using SybeTix.ArsPowerShellSnapIn.Common;

namespace SybeTix.ArsPowerShellSnapIn
{
    public class ConnectionParameters
    {
        private readonly bool _useArs;
        private readonly bool _useGlobalCatalog;
        private NetworkCredential _networkCredential;
        public IHostServices HostServices;

        public ConnectionParameters(string serviceName, bool useArs, NetworkCredential networkCredential, bool useGlobalCatalog)
        {
            ServiceName = serviceName;
            _useArs = useArs;
            _networkCredential = networkCredential;
            _useGlobalCatalog = useGlobalCatalog;
        }

        public string ServiceName { get; set; }
        public bool UseArs
        {
            get { return _useArs; }
        }

        public bool UseSSL { get; set; }
        
        internal NetworkCredential NetworkCredential
        {
            get { return _networkCredential; }
            set { _networkCredential = value; }
        }

        public bool UseGlobalCatalog
        {
            get { return _useGlobalCatalog; }
        }

        public bool IsAdam { get; set; }

        internal string GetFullUserName()
        {
            if (_networkCredential == null)
                return null;

            if (string.IsNullOrEmpty(_networkCredential.UserName))
                return null;

            // With a domain the result is Domain\UserName, so CORP and admin give CORP\admin.
            // Without a domain the bare user name is returned.
            return string.IsNullOrEmpty(_networkCredential.Domain) ?
            _networkCredential.UserName : _networkCredential.Domain + "\\" + _networkCredential.UserName;
        }

        internal string GetPassword()
        {
            if (_networkCredential == null)
                return null;

            // An empty password is returned as null, the same as when there is no credential.
            if (!string.IsNullOrEmpty(_networkCredential.Password))
                return _networkCredential.Password;

            return null;
        }
    }
}
