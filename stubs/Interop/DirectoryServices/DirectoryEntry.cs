// Stand-in for System.DirectoryServices' DirectoryEntry and its collections, options, enums and exception (Windows-only in .NET); works on the ADSI objects of the directory stand-in.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Interop.ActiveDs;
using SybeTix.Stubs;

namespace System.DirectoryServices
{
    [Flags]
    public enum AuthenticationTypes
    {
        None = 0, Secure = 1, Encryption = 2, SecureSocketsLayer = 2, ReadonlyServer = 4, Anonymous = 16, FastBind = 32,
        Signing = 64, Sealing = 128, Delegation = 256, ServerBind = 512,
    }

    [Flags]
    public enum SecurityMasks { None = 0, Owner = 1, Group = 2, Dacl = 4, Sacl = 8 }

    public enum PasswordEncodingMethod { PasswordEncodingSsl = 0, PasswordEncodingClear = 1 }

    public class DirectoryServicesCOMException : COMException
    {
        public DirectoryServicesCOMException(string message, int errorCode) : base(message, errorCode) { }

        /// <summary>
        /// Never set here, so it is always 0; on Windows it carries the extended error that ADSI
        /// reports.
        /// </summary>
        public int ExtendedError { get; }
    }

    public partial class DirectoryEntry : IDisposable
    {
        private string _path;
        private IADs _native;
        private DirectoryEntryConfiguration _options;

        public DirectoryEntry(string path) { _path = path; }

        public DirectoryEntry(string path, string username, string password, AuthenticationTypes authenticationType)
        {
            _path = path;
            Username = username;
            Password = password;
            AuthenticationType = authenticationType;
        }

        /// <summary>Wraps an ADSI object that is already bound.</summary>
        public DirectoryEntry(object adsObject)
        {
            _native = adsObject as IADs ?? throw new ArgumentException("Not an ADSI object.", nameof(adsObject));
            _path = _native.ADsPath;
        }

        public string Username { get; set; }
        public string Password { get; set; }
        public AuthenticationTypes AuthenticationType { get; set; } = AuthenticationTypes.Secure;

        public string Path
        {
            get { return _path ?? string.Empty; }
            set { _path = value; _native = null; }
        }

        /// <summary>Binds on first use, as the Windows class does.</summary>
        public object NativeObject
        {
            get
            {
                if (_native == null)
                {
                    DirectoryHook.EnsureLoaded();
                    _native = (IADs)DirectoryHook.Bind(_path, Username, Password, (int)AuthenticationType);
                }
                return _native;
            }
        }

        internal IADs Ads => (IADs)NativeObject;

        public string Name => Ads.Name;
        public string SchemaClassName => Ads.Class;

        public DirectoryEntry Parent => new DirectoryEntry(Ads.Parent, Username, Password, AuthenticationType);

        public DirectoryEntries Children => new DirectoryEntries(this);

        /// <summary>
        /// A new collection is built on each call, and each value collection copies its values when
        /// it is created, so a reference kept across changes made elsewhere goes stale.
        /// </summary>
        public PropertyCollection Properties => new PropertyCollection(this);

        public DirectoryEntryConfiguration Options => _options ??= new DirectoryEntryConfiguration();

        public void CommitChanges()
        {
            WriteSecurity();
            Ads.SetInfo();
        }

        public void RefreshCache()
        {
            ForgetSecurity();
            Ads.GetInfo();
        }

        public void RefreshCache(string[] propertyNames)
        {
            Ads.GetInfoEx(propertyNames, 0);
        }

        public object InvokeGet(string propertyName) => Ads.Get(propertyName);

        public void InvokeSet(string propertyName, params object[] args)
        {
            Ads.Put(propertyName, args != null && args.Length == 1 ? args[0] : args);
        }

        public void DeleteTree() => ((IStandInObject)NativeObject).DeleteTree();

        public void MoveTo(DirectoryEntry newParent)
        {
            Rebind(((IADsContainer)newParent.NativeObject).MoveHere(Path, null));
        }

        public void Rename(string newName)
        {
            Rebind(((IADsContainer)Parent.NativeObject).MoveHere(Path, newName));
        }

        private void Rebind(object moved)
        {
            _native = (IADs)moved;
            _path = _native.ADsPath;
        }

        /// <summary>ObjectSecurity (DirectoryEntry.Security.cs): writes a changed security descriptor with the commit, and forgets it on a refresh.</summary>
        partial void WriteSecurity();
        partial void ForgetSecurity();

        /// <summary>
        /// Does nothing here, while the Windows class releases the bound ADSI object.
        /// </summary>
        public void Dispose() { }
    }

    /// <summary>The options of a DirectoryEntry; kept with it.</summary>
    public class DirectoryEntryConfiguration
    {
        /// <summary>
        /// These options are only stored on this object and never passed to the ADSI object,
        /// whereas on Windows they are read from and written to the bound object.
        /// </summary>
        public SecurityMasks SecurityMasks { get; set; } = SecurityMasks.Owner | SecurityMasks.Group | SecurityMasks.Dacl;
        public PasswordEncodingMethod PasswordEncoding { get; set; }
        public int PasswordPort { get; set; } = 636;
    }

    /// <summary>The children of a container entry.</summary>
    public class DirectoryEntries
    {
        private readonly DirectoryEntry _parent;

        internal DirectoryEntries(DirectoryEntry parent) { _parent = parent; }

        private IADsContainer Container => (IADsContainer)_parent.NativeObject;

        public DirectoryEntry Add(string name, string schemaClassName)
        {
            return new DirectoryEntry(Container.Create(schemaClassName, name)) { Username = _parent.Username, Password = _parent.Password, AuthenticationType = _parent.AuthenticationType };
        }

        public void Remove(DirectoryEntry entry)
        {
            Container.Delete(entry.SchemaClassName, entry.Name);
        }
    }

    /// <summary>The attributes in an entry's property cache.</summary>
    public class PropertyCollection : IEnumerable
    {
        private readonly DirectoryEntry _entry;

        internal PropertyCollection(DirectoryEntry entry) { _entry = entry; }

        private ICollection<string> Names => ((IStandInObject)_entry.NativeObject).PropertyNames;

        public PropertyValueCollection this[string propertyName] => new PropertyValueCollection(_entry, propertyName);

        public ICollection PropertyNames => new List<string>(Names);

        public ICollection Values
        {
            get
            {
                var list = new List<PropertyValueCollection>();
                foreach (string name in Names)
                    list.Add(this[name]);
                return list;
            }
        }

        public bool Contains(string propertyName)
        {
            foreach (string name in Names)
                if (string.Equals(name, propertyName, StringComparison.OrdinalIgnoreCase))
                    return true;
            return false;
        }

        public IEnumerator GetEnumerator() => Values.GetEnumerator();
    }

    /// <summary>The values of one attribute in an entry's property cache; changes go to the cache until CommitChanges.</summary>
    public class PropertyValueCollection : IEnumerable
    {
        private readonly DirectoryEntry _entry;
        private readonly List<object> _values = new List<object>();

        internal PropertyValueCollection(DirectoryEntry entry, string propertyName)
        {
            _entry = entry;
            PropertyName = propertyName;
            if (((IStandInObject)entry.NativeObject).PropertyNames.Contains(propertyName) && entry.Ads.GetEx(propertyName) is object[] values)
                _values.AddRange(values);
        }

        public string PropertyName { get; }

        public object Value
        {
            get { return _values.Count == 0 ? null : _values.Count == 1 ? _values[0] : _values.ToArray(); }
            set
            {
                _values.Clear();
                if (value is object[] many) _values.AddRange(many);
                else if (value != null) _values.Add(value);
                Write();
            }
        }

        public int Add(object value)
        {
            _values.Add(value);
            _entry.Ads.PutEx((int)ADS_PROPERTY_OPERATION_ENUM.ADS_PROPERTY_APPEND, PropertyName, new[] { value });
            return _values.Count - 1;
        }

        public void Remove(object value)
        {
            _values.Remove(value);
            _entry.Ads.PutEx((int)ADS_PROPERTY_OPERATION_ENUM.ADS_PROPERTY_DELETE, PropertyName, new[] { value });
        }

        private void Write()
        {
            if (_values.Count == 0)
                _entry.Ads.PutEx((int)ADS_PROPERTY_OPERATION_ENUM.ADS_PROPERTY_CLEAR, PropertyName, null);
            else
                _entry.Ads.PutEx((int)ADS_PROPERTY_OPERATION_ENUM.ADS_PROPERTY_UPDATE, PropertyName, _values.ToArray());
        }

        public IEnumerator GetEnumerator() => _values.GetEnumerator();
    }
}
