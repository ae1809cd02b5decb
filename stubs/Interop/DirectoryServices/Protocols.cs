// Stand-in for System.DirectoryServices.Protocols' LdapConnection, requests, responses, controls and exceptions: the requests are answered in-process by the directory stand-in (no Negotiate/Kerberos bind to a domain controller here).
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Net;
using System.Text;
using SybeTix.Stubs;

namespace System.DirectoryServices.Protocols
{
    /// <summary>
    /// Imitates the LDAP client types. LdapConnection passes each request to DirectoryHook, which
    /// is loaded on the first bind or send and builds the response. SendRequest turns any result
    /// other than success into a DirectoryOperationException, except a search cut short by its size
    /// limit. The enums carry only some members of the real ones.
    /// </summary>
    public enum AuthType { Negotiate = 2 }

    public enum SearchScope { Base = 0, OneLevel = 1, Subtree = 2 }

    public enum DereferenceAlias { Never = 0, Always = 3 }

    [Flags]
    public enum ReferralChasingOptions { All = 0x60 }

    [Flags]
    public enum SearchOption { DomainScope = 1 }

    [Flags]
    public enum SecurityMasks { None = 0, Owner = 1, Group = 2, Dacl = 4, Sacl = 8 }

    public enum DirectoryAttributeOperation { Add = 0, Delete = 1, Replace = 2 }

    public enum ResultCode
    {
        Success = 0, ProtocolError = 2, SizeLimitExceeded = 4, NoSuchAttribute = 16, UndefinedAttributeType = 17, ConstraintViolation = 19,
        AttributeOrValueExists = 20, InvalidAttributeSyntax = 21, NoSuchObject = 32, UnwillingToPerform = 53, ObjectClassViolation = 65,
        NotAllowedOnNonLeaf = 66, EntryAlreadyExists = 68,
    }

    public class LdapDirectoryIdentifier
    {
        public LdapDirectoryIdentifier(string server) : this(server, 389) { }

        /// <summary>
        /// Server and port are dropped in this stub; the real identifier keeps them in Servers and
        /// PortNumber.
        /// </summary>
        public LdapDirectoryIdentifier(string server, int portNumber) { }
    }

    public class LdapSessionOptions
    {
        public int ProtocolVersion { get; set; } = 3;
        public ReferralChasingOptions ReferralChasing { get; set; } = ReferralChasingOptions.All;
        public bool Signing { get; set; }
        public bool Sealing { get; set; }
        public bool AutoReconnect { get; set; } = true;
    }

    /// <summary>A connection to the directory stand-in: any server name reaches it, and the bind takes the credential as given.</summary>
    public class LdapConnection : IDisposable
    {
        /// <summary>
        /// Identifier, credential and auth type are ignored here, so Bind never fails. The real
        /// connection throws LdapException when the server cannot be reached or refuses the
        /// credential.
        /// </summary>
        public LdapConnection(LdapDirectoryIdentifier identifier, NetworkCredential credential, AuthType authType) { }

        public TimeSpan Timeout { get; set; } = TimeSpan.FromSeconds(30);
        public LdapSessionOptions SessionOptions { get; } = new LdapSessionOptions();

        public void Bind() { DirectoryHook.EnsureLoaded(); }

        public DirectoryResponse SendRequest(DirectoryRequest request) => SendRequest(request, Timeout);

        /// <summary>A result other than success throws DirectoryOperationException with the response, as on Windows.</summary>
        public DirectoryResponse SendRequest(DirectoryRequest request, TimeSpan requestTimeout)
        {
            // requestTimeout goes unused in this stub, so no request times out; the real
            // connection gives up once the timeout passes.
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
        public DirectoryControlCollection Controls { get; } = new DirectoryControlCollection();
    }

    public class SearchRequest : DirectoryRequest
    {
        public string DistinguishedName { get; set; }
        public object Filter { get; set; }
        public SearchScope Scope { get; set; } = SearchScope.Subtree;
        public int SizeLimit { get; set; }
        public DereferenceAlias Aliases { get; set; } = DereferenceAlias.Never;
        public StringCollection Attributes { get; } = new StringCollection();
    }

    public class ModifyRequest : DirectoryRequest
    {
        public ModifyRequest(string distinguishedName, params DirectoryAttributeModification[] modifications)
        {
            DistinguishedName = distinguishedName;
            foreach (var modification in modifications) Modifications.Add(modification);
        }

        public string DistinguishedName { get; set; }
        public DirectoryAttributeModificationCollection Modifications { get; } = new DirectoryAttributeModificationCollection();
    }

    public class DeleteRequest : DirectoryRequest
    {
        public DeleteRequest(string distinguishedName) { DistinguishedName = distinguishedName; }
        public string DistinguishedName { get; set; }
    }

    /// <summary>The directory stand-in builds the responses, so their constructors are public here.</summary>
    public abstract class DirectoryResponse
    {
        /// <summary>
        /// dn is dropped here; the real response exposes it as MatchedDN.
        /// </summary>
        protected DirectoryResponse(string dn, DirectoryControl[] controls, ResultCode result, string message)
        {
            Controls = controls ?? new DirectoryControl[0];
            ResultCode = result;
            ErrorMessage = message;
        }

        public DirectoryControl[] Controls { get; }
        public ResultCode ResultCode { get; }
        public string ErrorMessage { get; }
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

    public class DeleteResponse : DirectoryResponse
    {
        public DeleteResponse(string dn, DirectoryControl[] controls, ResultCode result, string message) : base(dn, controls, result, message) { }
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
    }

    public class SearchResultEntryCollection : ReadOnlyCollectionBase
    {
        public void Add(SearchResultEntry entry) => InnerList.Add(entry);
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
    }

    /// <summary>An attribute's values, held as strings or byte arrays as they go over the wire.</summary>
    public class DirectoryAttribute : CollectionBase
    {
        public DirectoryAttribute() { }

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

    public class DirectoryAttributeModificationCollection : CollectionBase
    {
        public int Add(DirectoryAttributeModification attribute) => List.Add(attribute);
    }

    public class DirectoryControl
    {
        /// <summary>
        /// value, isCritical and serverSide are dropped in this stub. The real control keeps them
        /// and returns them through GetValue, IsCritical and ServerSide.
        /// </summary>
        public DirectoryControl(string type, byte[] value, bool isCritical, bool serverSide)
        {
            Type = type;
        }

        public string Type { get; }
    }

    public class DirectoryControlCollection : CollectionBase
    {
        public int Add(DirectoryControl control) => List.Add(control);
    }

    public class ShowDeletedControl : DirectoryControl
    {
        public ShowDeletedControl() : base("1.2.840.113556.1.4.417", null, true, true) { }
    }

    public class PageResultRequestControl : DirectoryControl
    {
        public PageResultRequestControl(int pageSize) : base("1.2.840.113556.1.4.319", null, true, true) { PageSize = pageSize; }
        public int PageSize { get; set; }
        public byte[] Cookie { get; set; } = new byte[0];
    }

    public class PageResultResponseControl : DirectoryControl
    {
        /// <summary>
        /// totalCount is dropped here; the real control keeps it as TotalCount.
        /// </summary>
        public PageResultResponseControl(byte[] cookie, int totalCount) : base("1.2.840.113556.1.4.319", null, false, true)
        {
            Cookie = cookie ?? new byte[0];
        }

        public byte[] Cookie { get; }
    }

    public class SearchOptionsControl : DirectoryControl
    {
        /// <summary>
        /// flags is dropped here; the real control keeps it as SearchOption.
        /// </summary>
        public SearchOptionsControl(SearchOption flags) : base("1.2.840.113556.1.4.1340", null, true, true) { }
    }

    public class SecurityDescriptorFlagControl : DirectoryControl
    {
        /// <summary>
        /// masks is dropped here; the real control keeps it as SecurityMasks.
        /// </summary>
        public SecurityDescriptorFlagControl(SecurityMasks masks) : base("1.2.840.113556.1.4.801", null, true, true) { }
    }

    public class AsqRequestControl : DirectoryControl
    {
        public AsqRequestControl(string attributeName) : base("1.2.840.113556.1.4.1504", null, true, true) { AttributeName = attributeName; }
        public string AttributeName { get; set; }
    }

    public class DirectoryException : Exception
    {
        public DirectoryException(string message) : base(message) { }
    }

    public class DirectoryOperationException : DirectoryException
    {
        /// <summary>
        /// response is dropped in this stub; the real exception returns it through its Response
        /// property.
        /// </summary>
        public DirectoryOperationException(DirectoryResponse response, string message) : base(message) { }
    }
}
