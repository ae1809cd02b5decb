// Stand-in for System.DirectoryServices.Protocols' LdapConnection, requests, responses, controls and exceptions: the requests are answered in-process by the directory stand-in (no Negotiate/Kerberos bind to a domain controller here).
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Net;
using System.Text;
using SybeTix.Stubs;

namespace System.DirectoryServices.Protocols
{
    public enum AuthType { Anonymous = 0, Basic = 1, Negotiate = 2, Ntlm = 3, Digest = 4, Sicily = 5, Dpa = 6, Msn = 7, External = 8, Kerberos = 9 }

    public enum SearchScope { Base = 0, OneLevel = 1, Subtree = 2 }

    public enum DereferenceAlias { Never = 0, InSearching = 1, FindingBaseObject = 2, Always = 3 }

    [Flags]
    public enum ReferralChasingOptions { None = 0, Subordinate = 0x20, External = 0x40, All = 0x60 }

    [Flags]
    public enum SearchOption { DomainScope = 1, PhantomRoot = 2 }

    [Flags]
    public enum SecurityMasks { None = 0, Owner = 1, Group = 2, Dacl = 4, Sacl = 8 }

    public enum DirectoryAttributeOperation { Add = 0, Delete = 1, Replace = 2 }

    public enum ResultCode
    {
        Success = 0, OperationsError = 1, ProtocolError = 2, TimeLimitExceeded = 3, SizeLimitExceeded = 4, CompareFalse = 5, CompareTrue = 6,
        AuthMethodNotSupported = 7, StrongAuthRequired = 8, Referral = 10, AdminLimitExceeded = 11, UnavailableCriticalExtension = 12,
        ConfidentialityRequired = 13, SaslBindInProgress = 14, NoSuchAttribute = 16, UndefinedAttributeType = 17, InappropriateMatching = 18,
        ConstraintViolation = 19, AttributeOrValueExists = 20, InvalidAttributeSyntax = 21, NoSuchObject = 32, AliasProblem = 33,
        InvalidDNSyntax = 34, AliasDereferencingProblem = 36, InappropriateAuthentication = 48, InsufficientAccessRights = 50, Busy = 51,
        Unavailable = 52, UnwillingToPerform = 53, LoopDetect = 54, SortControlMissing = 60, OffsetRangeError = 61, NamingViolation = 64,
        ObjectClassViolation = 65, NotAllowedOnNonLeaf = 66, NotAllowedOnRdn = 67, EntryAlreadyExists = 68, ObjectClassModificationsProhibited = 69,
        ResultsTooLarge = 70, AffectsMultipleDsas = 71, VirtualListViewError = 76, Other = 80,
    }

    public class LdapDirectoryIdentifier
    {
        public LdapDirectoryIdentifier(string server) : this(server, 389) { }

        public LdapDirectoryIdentifier(string server, int portNumber)
        {
            Servers = new[] { server ?? "localhost" };
            PortNumber = portNumber;
        }

        public string[] Servers { get; }
        public int PortNumber { get; }
    }

    public class LdapSessionOptions
    {
        public int ProtocolVersion { get; set; } = 3;
        public ReferralChasingOptions ReferralChasing { get; set; } = ReferralChasingOptions.All;
        public bool Signing { get; set; }
        public bool Sealing { get; set; }
        public bool AutoReconnect { get; set; } = true;
        public bool SecureSocketLayer { get; set; }
    }

    /// <summary>A connection to the directory stand-in: any server name reaches it, and the bind takes the credential as given.</summary>
    public class LdapConnection : IDisposable
    {
        public LdapConnection(string server) : this(new LdapDirectoryIdentifier(server)) { }

        public LdapConnection(LdapDirectoryIdentifier identifier) : this(identifier, null, AuthType.Negotiate) { }

        public LdapConnection(LdapDirectoryIdentifier identifier, NetworkCredential credential) : this(identifier, credential, AuthType.Negotiate) { }

        public LdapConnection(LdapDirectoryIdentifier identifier, NetworkCredential credential, AuthType authType)
        {
            Directory = identifier;
            Credential = credential;
            AuthType = authType;
        }

        public LdapDirectoryIdentifier Directory { get; }
        public NetworkCredential Credential { private get; set; }
        public AuthType AuthType { get; set; }
        public TimeSpan Timeout { get; set; } = TimeSpan.FromSeconds(30);
        public LdapSessionOptions SessionOptions { get; } = new LdapSessionOptions();

        public void Bind() { DirectoryHook.EnsureLoaded(); }

        public void Bind(NetworkCredential newCredential)
        {
            Credential = newCredential;
            Bind();
        }

        public DirectoryResponse SendRequest(DirectoryRequest request) => SendRequest(request, Timeout);

        /// <summary>A result other than success throws DirectoryOperationException with the response, as on Windows.</summary>
        public DirectoryResponse SendRequest(DirectoryRequest request, TimeSpan requestTimeout)
        {
            DirectoryHook.EnsureLoaded();
            DirectoryResponse response = DirectoryHook.SendRequest(request);
            if (response.ResultCode != ResultCode.Success && !(response.ResultCode == ResultCode.SizeLimitExceeded && response is SearchResponse))
                throw new DirectoryOperationException(response, response.ErrorMessage);
            return response;
        }

        public void Dispose() { }
    }

    public abstract class DirectoryRequest
    {
        public string RequestId { get; set; }
        public DirectoryControlCollection Controls { get; } = new DirectoryControlCollection();
    }

    public class SearchRequest : DirectoryRequest
    {
        public SearchRequest() { }

        public SearchRequest(string distinguishedName, string ldapFilter, SearchScope searchScope, params string[] attributeList)
        {
            DistinguishedName = distinguishedName;
            Filter = ldapFilter;
            Scope = searchScope;
            if (attributeList != null) Attributes.AddRange(attributeList);
        }

        public string DistinguishedName { get; set; }
        public object Filter { get; set; }
        public SearchScope Scope { get; set; } = SearchScope.Subtree;
        public int SizeLimit { get; set; }
        public TimeSpan TimeLimit { get; set; }
        public bool TypesOnly { get; set; }
        public DereferenceAlias Aliases { get; set; } = DereferenceAlias.Never;
        public StringCollection Attributes { get; } = new StringCollection();
    }

    public class ModifyRequest : DirectoryRequest
    {
        public ModifyRequest() { }

        public ModifyRequest(string distinguishedName, params DirectoryAttributeModification[] modifications)
        {
            DistinguishedName = distinguishedName;
            foreach (var modification in modifications) Modifications.Add(modification);
        }

        public ModifyRequest(string distinguishedName, DirectoryAttributeOperation operation, string attributeName, params object[] values)
        {
            DistinguishedName = distinguishedName;
            var modification = new DirectoryAttributeModification { Name = attributeName, Operation = operation };
            if (values != null) modification.AddRange(values);
            Modifications.Add(modification);
        }

        public string DistinguishedName { get; set; }
        public DirectoryAttributeModificationCollection Modifications { get; } = new DirectoryAttributeModificationCollection();
    }

    public class AddRequest : DirectoryRequest
    {
        public AddRequest() { }

        public AddRequest(string distinguishedName, params DirectoryAttribute[] attributes)
        {
            DistinguishedName = distinguishedName;
            foreach (var attribute in attributes) Attributes.Add(attribute);
        }

        public AddRequest(string distinguishedName, string objectClass) : this(distinguishedName, new DirectoryAttribute("objectClass", objectClass)) { }

        public string DistinguishedName { get; set; }
        public DirectoryAttributeCollection Attributes { get; } = new DirectoryAttributeCollection();
    }

    public class DeleteRequest : DirectoryRequest
    {
        public DeleteRequest() { }
        public DeleteRequest(string distinguishedName) { DistinguishedName = distinguishedName; }
        public string DistinguishedName { get; set; }
    }

    public class ModifyDNRequest : DirectoryRequest
    {
        public ModifyDNRequest() { }

        public ModifyDNRequest(string distinguishedName, string newParentDistinguishedName, string newName)
        {
            DistinguishedName = distinguishedName;
            NewParentDistinguishedName = newParentDistinguishedName;
            NewName = newName;
        }

        public string DistinguishedName { get; set; }
        public string NewParentDistinguishedName { get; set; }
        public string NewName { get; set; }
        public bool DeleteOldRdn { get; set; } = true;
    }

    /// <summary>The directory stand-in builds the responses, so their constructors are public here.</summary>
    public abstract class DirectoryResponse
    {
        protected DirectoryResponse(string dn, DirectoryControl[] controls, ResultCode result, string message)
        {
            MatchedDN = dn;
            Controls = controls ?? new DirectoryControl[0];
            ResultCode = result;
            ErrorMessage = message;
        }

        public string MatchedDN { get; }
        public DirectoryControl[] Controls { get; }
        public ResultCode ResultCode { get; }
        public string ErrorMessage { get; }
        public Uri[] Referral { get; } = new Uri[0];
        public string RequestId { get; set; }
    }

    public class SearchResponse : DirectoryResponse
    {
        public SearchResponse(string dn, DirectoryControl[] controls, ResultCode result, string message, SearchResultEntryCollection entries)
            : base(dn, controls, result, message)
        {
            Entries = entries ?? new SearchResultEntryCollection();
        }

        public SearchResultEntryCollection Entries { get; }
    }

    public class ModifyResponse : DirectoryResponse
    {
        public ModifyResponse(string dn, DirectoryControl[] controls, ResultCode result, string message) : base(dn, controls, result, message) { }
    }

    public class AddResponse : DirectoryResponse
    {
        public AddResponse(string dn, DirectoryControl[] controls, ResultCode result, string message) : base(dn, controls, result, message) { }
    }

    public class DeleteResponse : DirectoryResponse
    {
        public DeleteResponse(string dn, DirectoryControl[] controls, ResultCode result, string message) : base(dn, controls, result, message) { }
    }

    public class ModifyDNResponse : DirectoryResponse
    {
        public ModifyDNResponse(string dn, DirectoryControl[] controls, ResultCode result, string message) : base(dn, controls, result, message) { }
    }

    public class SearchResultEntry
    {
        public SearchResultEntry(string dn, SearchResultAttributeCollection attributes)
        {
            DistinguishedName = dn;
            Attributes = attributes;
        }

        public string DistinguishedName { get; }
        public SearchResultAttributeCollection Attributes { get; }
        public DirectoryControl[] Controls { get; } = new DirectoryControl[0];
    }

    public class SearchResultEntryCollection : ReadOnlyCollectionBase
    {
        public SearchResultEntry this[int index] => (SearchResultEntry)InnerList[index];
        public void Add(SearchResultEntry entry) => InnerList.Add(entry);
        public bool Contains(SearchResultEntry value) => InnerList.Contains(value);
        public int IndexOf(SearchResultEntry value) => InnerList.IndexOf(value);
        public void CopyTo(SearchResultEntry[] values, int index) => InnerList.CopyTo(values, index);
    }

    /// <summary>An entry's attributes by name, looked up case-insensitively.</summary>
    public class SearchResultAttributeCollection : DictionaryBase
    {
        public DirectoryAttribute this[string attributeName] => (DirectoryAttribute)Dictionary[attributeName.ToLowerInvariant()];
        public ICollection AttributeNames
        {
            get
            {
                var names = new ArrayList();
                foreach (DirectoryAttribute attribute in Dictionary.Values) names.Add(attribute.Name);
                return names;
            }
        }
        public ICollection Values => Dictionary.Values;
        public void Add(string name, DirectoryAttribute value) => Dictionary[name.ToLowerInvariant()] = value;
        public bool Contains(string attributeName) => Dictionary.Contains(attributeName.ToLowerInvariant());
        public void CopyTo(DirectoryAttribute[] array, int index) => Dictionary.Values.CopyTo(array, index);
    }

    /// <summary>An attribute's values, held as strings or byte arrays as they go over the wire.</summary>
    public class DirectoryAttribute : CollectionBase
    {
        public DirectoryAttribute() { }
        public DirectoryAttribute(string name, string value) : this(name, new object[] { value }) { }
        public DirectoryAttribute(string name, byte[] value) : this(name, new object[] { value }) { }

        public DirectoryAttribute(string name, params object[] values)
        {
            Name = name;
            AddRange(values);
        }

        public string Name { get; set; } = string.Empty;

        public object this[int index]
        {
            get { return List[index]; }
            set { List[index] = value; }
        }

        public int Add(string value) => List.Add(value);
        public int Add(byte[] value) => List.Add(value);

        public void AddRange(object[] values)
        {
            foreach (object value in values) List.Add(value);
        }

        /// <summary>typeof(string) or typeof(byte[]): each value converted through UTF-8 where it is held in the other form.</summary>
        public object[] GetValues(Type valuesType)
        {
            var result = new object[Count];
            for (int i = 0; i < Count; i++)
            {
                object value = List[i];
                if (valuesType == typeof(string))
                    result[i] = value is byte[] bytes ? Encoding.UTF8.GetString(bytes) : value;
                else if (valuesType == typeof(byte[]))
                    result[i] = value is string s ? Encoding.UTF8.GetBytes(s) : value;
                else
                    throw new ArgumentException("Only string and byte[] values.", nameof(valuesType));
            }
            return result;
        }

        protected override void OnValidate(object value)
        {
            if (!(value is string) && !(value is byte[]) && !(value is Uri))
                throw new ArgumentException("A directory attribute value is a string, a byte array or a Uri.", nameof(value));
        }
    }

    public class DirectoryAttributeModification : DirectoryAttribute
    {
        public DirectoryAttributeOperation Operation { get; set; } = DirectoryAttributeOperation.Replace;
    }

    public class DirectoryAttributeCollection : CollectionBase
    {
        public DirectoryAttribute this[int index] => (DirectoryAttribute)List[index];
        public int Add(DirectoryAttribute attribute) => List.Add(attribute);
    }

    public class DirectoryAttributeModificationCollection : CollectionBase
    {
        public DirectoryAttributeModification this[int index] => (DirectoryAttributeModification)List[index];
        public int Add(DirectoryAttributeModification attribute) => List.Add(attribute);
    }

    public class DirectoryControl
    {
        public DirectoryControl(string type, byte[] value, bool isCritical, bool serverSide)
        {
            Type = type;
            Value = value;
            IsCritical = isCritical;
            ServerSide = serverSide;
        }

        private byte[] Value { get; }
        public string Type { get; }
        public bool IsCritical { get; set; }
        public bool ServerSide { get; set; }
        public virtual byte[] GetValue() => Value;
    }

    public class DirectoryControlCollection : CollectionBase
    {
        public DirectoryControl this[int index] => (DirectoryControl)List[index];
        public int Add(DirectoryControl control) => List.Add(control);

        public void AddRange(DirectoryControl[] controls)
        {
            foreach (var control in controls) List.Add(control);
        }
    }

    public class ShowDeletedControl : DirectoryControl
    {
        public ShowDeletedControl() : base("1.2.840.113556.1.4.417", null, true, true) { }
    }

    public class PageResultRequestControl : DirectoryControl
    {
        public PageResultRequestControl() : this(512) { }
        public PageResultRequestControl(int pageSize) : base("1.2.840.113556.1.4.319", null, true, true) { PageSize = pageSize; }
        public int PageSize { get; set; }
        public byte[] Cookie { get; set; } = new byte[0];
    }

    public class PageResultResponseControl : DirectoryControl
    {
        public PageResultResponseControl(byte[] cookie, int totalCount) : base("1.2.840.113556.1.4.319", null, false, true)
        {
            Cookie = cookie ?? new byte[0];
            TotalCount = totalCount;
        }

        public byte[] Cookie { get; }
        public int TotalCount { get; }
    }

    public class SearchOptionsControl : DirectoryControl
    {
        public SearchOptionsControl() : this(SearchOption.DomainScope) { }
        public SearchOptionsControl(SearchOption flags) : base("1.2.840.113556.1.4.1340", null, true, true) { SearchOption = flags; }
        public SearchOption SearchOption { get; set; }
    }

    public class SecurityDescriptorFlagControl : DirectoryControl
    {
        public SecurityDescriptorFlagControl() : this(SecurityMasks.None) { }
        public SecurityDescriptorFlagControl(SecurityMasks masks) : base("1.2.840.113556.1.4.801", null, true, true) { SecurityMasks = masks; }
        public SecurityMasks SecurityMasks { get; set; }
    }

    public class AsqRequestControl : DirectoryControl
    {
        public AsqRequestControl() : this(null) { }
        public AsqRequestControl(string attributeName) : base("1.2.840.113556.1.4.1504", null, true, true) { AttributeName = attributeName; }
        public string AttributeName { get; set; }
    }

    public class DirectoryException : Exception
    {
        public DirectoryException() { }
        public DirectoryException(string message) : base(message) { }
        public DirectoryException(string message, Exception inner) : base(message, inner) { }
    }

    public class DirectoryOperationException : DirectoryException
    {
        public DirectoryOperationException(DirectoryResponse response, string message) : base(message) { Response = response; }
        public DirectoryOperationException(string message) : base(message) { }
        public DirectoryResponse Response { get; }
    }

    public class LdapException : DirectoryException
    {
        public LdapException(int errorCode, string message) : base(message) { ErrorCode = errorCode; }
        public LdapException(int errorCode, string message, string serverErrorMessage) : this(errorCode, message) { ServerErrorMessage = serverErrorMessage; }
        public int ErrorCode { get; }
        public string ServerErrorMessage { get; }
    }
}
