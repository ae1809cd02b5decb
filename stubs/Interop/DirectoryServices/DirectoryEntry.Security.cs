// Stand-in for System.DirectoryServices' DirectoryEntry.ObjectSecurity: the object's nTSecurityDescriptor as an ActiveDirectorySecurity (stubs/Interop/AccessControl), read and written with the entry's SecurityMasks.
using System.Runtime.InteropServices;

namespace System.DirectoryServices
{
    public partial class DirectoryEntry
    {
        private ActiveDirectorySecurity _security;
        private bool _securitySet;

        public ActiveDirectorySecurity ObjectSecurity
        {
            get { return _security ??= new ActiveDirectorySecurity(StoredDescriptor(), (int)Options.SecurityMasks); }
            set
            {
                _security = value;
                _securitySet = true;
            }
        }

        private byte[] StoredDescriptor()
        {
            try
            {
                return Ads.GetEx("nTSecurityDescriptor") is object[] values && values.Length > 0 ? values[0] as byte[] : null;
            }
            catch (COMException)
            {
                return null;
            }
        }

        /// <summary>A changed descriptor goes into the property cache, its parts that SecurityMasks name merged into the stored one.</summary>
        partial void WriteSecurity()
        {
            if (_security == null || !(_securitySet || _security.IsModified()))
                return;
            Ads.Put("nTSecurityDescriptor", _security.MergeInto(StoredDescriptor(), (int)Options.SecurityMasks));
            _security.ResetModified();
            _securitySet = false;
        }

        partial void ForgetSecurity()
        {
            _security = null;
            _securitySet = false;
        }
    }
}
