// Stand-in for System.Security.Principal's IdentityReference, SecurityIdentifier, NTAccount and IdentityNotMappedException (Windows only in .NET); names are translated by the directory stand-in.
using System;
using System.Globalization;
using System.Text;
using SybeTix.Stubs;

namespace System.Security.Principal
{
    public abstract class IdentityReference
    {
        internal IdentityReference()
        {
        }

        public abstract string Value { get; }

        public abstract bool IsValidTargetType(Type targetType);

        public abstract IdentityReference Translate(Type targetType);

        public abstract override bool Equals(object o);

        public abstract override int GetHashCode();

        public abstract override string ToString();

        public static bool operator ==(IdentityReference left, IdentityReference right)
        {
            return ReferenceEquals(left, null) ? ReferenceEquals(right, null) : left.Equals(right);
        }

        public static bool operator !=(IdentityReference left, IdentityReference right)
        {
            return !(left == right);
        }
    }

    public sealed class SecurityIdentifier : IdentityReference, IComparable<SecurityIdentifier>
    {
        public static readonly int MinBinaryLength = 8;
        public static readonly int MaxBinaryLength = 68;

        private readonly long _authority;
        private readonly uint[] _subAuthorities;
        private readonly string _value;

        /// <summary>Parses the "S-1-authority-sub1-…" form; the authority may be decimal or "0x" and 12 hex digits.</summary>
        public SecurityIdentifier(string sddlForm)
        {
            if (sddlForm == null)
                throw new ArgumentNullException(nameof(sddlForm));
            string[] parts = sddlForm.Split('-');
            if (parts.Length < 3 || parts.Length > 18 || !parts[0].Equals("S", StringComparison.OrdinalIgnoreCase) || parts[1] != "1")
                throw new ArgumentException("The value is not a valid SID string.", nameof(sddlForm));
            bool ok = parts[2].StartsWith("0x", StringComparison.OrdinalIgnoreCase)
                ? parts[2].Length == 14 && long.TryParse(parts[2].Substring(2), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out _authority)
                : IsDigits(parts[2]) && long.TryParse(parts[2], NumberStyles.None, CultureInfo.InvariantCulture, out _authority) && _authority < (1L << 48);
            _subAuthorities = new uint[parts.Length - 3];
            for (int i = 0; ok && i < _subAuthorities.Length; i++)
                ok = IsDigits(parts[i + 3]) && uint.TryParse(parts[i + 3], NumberStyles.None, CultureInfo.InvariantCulture, out _subAuthorities[i]);
            if (!ok)
                throw new ArgumentException("The value is not a valid SID string.", nameof(sddlForm));
            _value = Format();
        }

        /// <summary>Reads the binary form: revision 1, sub-authority count, 6-byte big-endian authority, little-endian sub-authorities.</summary>
        public SecurityIdentifier(byte[] binaryForm, int offset)
        {
            if (binaryForm == null)
                throw new ArgumentNullException(nameof(binaryForm));
            if (offset < 0 || binaryForm.Length - offset < MinBinaryLength)
                throw new ArgumentOutOfRangeException(nameof(binaryForm), "The binary form is too short for a SID.");
            int count = binaryForm[offset + 1];
            if (binaryForm[offset] != 1 || count > 15)
                throw new ArgumentException("The binary form is not a valid SID.", nameof(binaryForm));
            if (binaryForm.Length - offset < 8 + 4 * count)
                throw new ArgumentOutOfRangeException(nameof(binaryForm), "The binary form is too short for a SID.");
            for (int i = 2; i < 8; i++)
                _authority = (_authority << 8) | binaryForm[offset + i];
            _subAuthorities = new uint[count];
            for (int i = 0; i < count; i++)
                _subAuthorities[i] = BitConverter.ToUInt32(binaryForm, offset + 8 + 4 * i);
            _value = Format();
        }

        private SecurityIdentifier(long authority, uint[] subAuthorities)
        {
            _authority = authority;
            _subAuthorities = subAuthorities;
            _value = Format();
        }

        private static bool IsDigits(string s)
        {
            if (s.Length == 0)
                return false;
            foreach (char c in s)
                if (c < '0' || c > '9')
                    return false;
            return true;
        }

        private string Format()
        {
            var sb = new StringBuilder("S-1-");
            sb.Append(_authority < (1L << 32) ? _authority.ToString(CultureInfo.InvariantCulture) : "0x" + _authority.ToString("X12", CultureInfo.InvariantCulture));
            foreach (uint sub in _subAuthorities)
                sb.Append('-').Append(sub.ToString(CultureInfo.InvariantCulture));
            return sb.ToString();
        }

        public override string Value
        {
            get { return _value; }
        }

        public int BinaryLength
        {
            get { return 8 + 4 * _subAuthorities.Length; }
        }

        /// <summary>The domain part (S-1-5-21-a-b-c) of a SID issued by a domain; null for other SIDs.</summary>
        public SecurityIdentifier AccountDomainSid
        {
            get
            {
                if (_authority != 5 || _subAuthorities.Length < 4 || _subAuthorities[0] != 21)
                    return null;
                return new SecurityIdentifier(_authority, new[] { _subAuthorities[0], _subAuthorities[1], _subAuthorities[2], _subAuthorities[3] });
            }
        }

        public void GetBinaryForm(byte[] binaryForm, int offset)
        {
            if (binaryForm == null)
                throw new ArgumentNullException(nameof(binaryForm));
            if (offset < 0 || binaryForm.Length - offset < BinaryLength)
                throw new ArgumentOutOfRangeException(nameof(binaryForm), "The array is too small for the SID.");
            binaryForm[offset] = 1;
            binaryForm[offset + 1] = (byte)_subAuthorities.Length;
            for (int i = 0; i < 6; i++)
                binaryForm[offset + 2 + i] = (byte)(_authority >> (8 * (5 - i)));
            for (int i = 0; i < _subAuthorities.Length; i++)
                BitConverter.TryWriteBytes(new Span<byte>(binaryForm, offset + 8 + 4 * i, 4), _subAuthorities[i]);
        }

        internal byte[] GetBytes()
        {
            var bytes = new byte[BinaryLength];
            GetBinaryForm(bytes, 0);
            return bytes;
        }

        public override bool IsValidTargetType(Type targetType)
        {
            return targetType == typeof(SecurityIdentifier) || targetType == typeof(NTAccount);
        }

        /// <summary>To an NTAccount through the directory stand-in; throws IdentityNotMappedException where it knows no account.</summary>
        public override IdentityReference Translate(Type targetType)
        {
            if (targetType == null)
                throw new ArgumentNullException(nameof(targetType));
            if (targetType == typeof(SecurityIdentifier))
                return this;
            if (targetType != typeof(NTAccount))
                throw new ArgumentException("Only NTAccount and SecurityIdentifier are valid target types.", nameof(targetType));
            DirectoryHook.EnsureLoaded();
            string name = DirectoryHook.SidToName == null ? null : DirectoryHook.SidToName(GetBytes());
            if (name == null)
                throw new IdentityNotMappedException("Some or all identity references could not be translated.");
            return new NTAccount(name);
        }

        public override bool Equals(object o)
        {
            return Equals(o as SecurityIdentifier);
        }

        public bool Equals(SecurityIdentifier sid)
        {
            return !ReferenceEquals(sid, null) && CompareTo(sid) == 0;
        }

        public override int GetHashCode()
        {
            return StringComparer.Ordinal.GetHashCode(_value);
        }

        public override string ToString()
        {
            return _value;
        }

        /// <summary>Orders by authority, then sub-authority count, then sub-authorities in turn.</summary>
        public int CompareTo(SecurityIdentifier sid)
        {
            if (ReferenceEquals(sid, null))
                throw new ArgumentNullException(nameof(sid));
            int result = _authority.CompareTo(sid._authority);
            if (result == 0)
                result = _subAuthorities.Length.CompareTo(sid._subAuthorities.Length);
            for (int i = 0; result == 0 && i < _subAuthorities.Length; i++)
                result = _subAuthorities[i].CompareTo(sid._subAuthorities[i]);
            return result;
        }

        public static bool operator ==(SecurityIdentifier left, SecurityIdentifier right)
        {
            return ReferenceEquals(left, null) ? ReferenceEquals(right, null) : left.Equals(right);
        }

        public static bool operator !=(SecurityIdentifier left, SecurityIdentifier right)
        {
            return !(left == right);
        }
    }

    public sealed class NTAccount : IdentityReference
    {
        private readonly string _name;

        public NTAccount(string name)
        {
            if (name == null)
                throw new ArgumentNullException(nameof(name));
            if (name.Length == 0 || name.Length > 512)
                throw new ArgumentException("The account name is empty or too long.", nameof(name));
            _name = name;
        }

        public NTAccount(string domainName, string accountName)
            : this(string.IsNullOrEmpty(domainName) ? accountName : domainName + "\\" + accountName)
        {
        }

        public override string Value
        {
            get { return _name; }
        }

        public override bool IsValidTargetType(Type targetType)
        {
            return targetType == typeof(SecurityIdentifier) || targetType == typeof(NTAccount);
        }

        /// <summary>To a SecurityIdentifier through the directory stand-in; throws IdentityNotMappedException where it knows no such account.</summary>
        public override IdentityReference Translate(Type targetType)
        {
            if (targetType == null)
                throw new ArgumentNullException(nameof(targetType));
            if (targetType == typeof(NTAccount))
                return this;
            if (targetType != typeof(SecurityIdentifier))
                throw new ArgumentException("Only NTAccount and SecurityIdentifier are valid target types.", nameof(targetType));
            DirectoryHook.EnsureLoaded();
            byte[] sid = DirectoryHook.NameToSid == null ? null : DirectoryHook.NameToSid(_name);
            if (sid == null)
                throw new IdentityNotMappedException("Some or all identity references could not be translated.");
            return new SecurityIdentifier(sid, 0);
        }

        public override bool Equals(object o)
        {
            var other = o as NTAccount;
            return !ReferenceEquals(other, null) && string.Equals(_name, other._name, StringComparison.OrdinalIgnoreCase);
        }

        public override int GetHashCode()
        {
            return StringComparer.OrdinalIgnoreCase.GetHashCode(_name);
        }

        public override string ToString()
        {
            return _name;
        }
    }

    public sealed class IdentityNotMappedException : SystemException
    {
        public IdentityNotMappedException()
            : base("Some or all identity references could not be translated.")
        {
        }

        public IdentityNotMappedException(string message)
            : base(message)
        {
        }

        public IdentityNotMappedException(string message, Exception inner)
            : base(message, inner)
        {
        }
    }
}
