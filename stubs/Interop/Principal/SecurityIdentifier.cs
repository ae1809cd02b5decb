// Stand-in for System.Security.Principal's IdentityReference, SecurityIdentifier, NTAccount and IdentityNotMappedException (Windows only in .NET); names are translated by the directory stand-in.
using System;
using System.Globalization;
using System.Text;
using SybeTix.Stubs;

namespace System.Security.Principal
{
    /// <summary>
    /// Imitates the Windows identity types. SecurityIdentifier reads and writes the string and
    /// binary SID forms in process. Both Translate methods first look in the fixed table of
    /// well-known and builtin accounts, then ask DirectoryHook, which is loaded on first use. When
    /// DirectoryHook has no SidToName or NameToSid, or finds no match, the lookup fails with
    /// IdentityNotMappedException.
    /// </summary>
    public abstract class IdentityReference
    {
        internal IdentityReference()
        {
        }

        public abstract string Value { get; }

        public abstract IdentityReference Translate(Type targetType);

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

        private readonly long _authority;
        private readonly uint[] _subAuthorities;
        private readonly string _value;

        /// <summary>Parses the "S-1-authority-sub1-…" form; the authority may be decimal or "0x" and 12 hex digits.</summary>
        public SecurityIdentifier(string sddlForm)
        {
            if (sddlForm == null)
                throw new ArgumentNullException(nameof(sddlForm));
            // Only the S-1-… form parses in this stub. The Windows constructor also takes SDDL
            // aliases such as "BA" or "WD", which throw ArgumentException here.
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

        /// <summary>To an NTAccount through the directory stand-in; throws IdentityNotMappedException where it knows no account.</summary>
        public override IdentityReference Translate(Type targetType)
        {
            if (targetType == null)
                throw new ArgumentNullException(nameof(targetType));
            if (targetType == typeof(SecurityIdentifier))
                return this;
            if (targetType != typeof(NTAccount))
                throw new ArgumentException("Only NTAccount and SecurityIdentifier are valid target types.", nameof(targetType));
            string name = WellKnownAccounts.NameOf(_value);
            if (name == null)
            {
                DirectoryHook.EnsureLoaded();
                name = DirectoryHook.SidToName == null ? null : DirectoryHook.SidToName(GetBytes());
            }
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

        public override string Value
        {
            get { return _name; }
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
            string wellKnown = WellKnownAccounts.SidOf(_name);
            if (wellKnown != null)
                return new SecurityIdentifier(wellKnown);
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

    /// <summary>The accounts Windows names itself, without asking a domain controller: the well-known and builtin SIDs.</summary>
    internal static class WellKnownAccounts
    {
        /// <summary>
        /// The names here are in English. Windows gives these accounts in the system's language, so
        /// a translation there can yield another name, or fail to find one given in English.
        /// </summary>
        private static readonly string[,] Accounts =
        {
            { "S-1-1-0", "Everyone" }, { "S-1-3-0", "CREATOR OWNER" }, { "S-1-3-1", "CREATOR GROUP" }, { "S-1-3-4", "OWNER RIGHTS" },
            { "S-1-5-2", @"NT AUTHORITY\NETWORK" }, { "S-1-5-4", @"NT AUTHORITY\INTERACTIVE" }, { "S-1-5-6", @"NT AUTHORITY\SERVICE" },
            { "S-1-5-7", @"NT AUTHORITY\ANONYMOUS LOGON" }, { "S-1-5-9", @"NT AUTHORITY\ENTERPRISE DOMAIN CONTROLLERS" }, { "S-1-5-10", @"NT AUTHORITY\SELF" },
            { "S-1-5-11", @"NT AUTHORITY\Authenticated Users" }, { "S-1-5-12", @"NT AUTHORITY\RESTRICTED" }, { "S-1-5-18", @"NT AUTHORITY\SYSTEM" },
            { "S-1-5-19", @"NT AUTHORITY\LOCAL SERVICE" }, { "S-1-5-20", @"NT AUTHORITY\NETWORK SERVICE" }, { "S-1-5-32-544", @"BUILTIN\Administrators" },
            { "S-1-5-32-545", @"BUILTIN\Users" }, { "S-1-5-32-546", @"BUILTIN\Guests" }, { "S-1-5-32-548", @"BUILTIN\Account Operators" },
            { "S-1-5-32-549", @"BUILTIN\Server Operators" }, { "S-1-5-32-550", @"BUILTIN\Print Operators" }, { "S-1-5-32-551", @"BUILTIN\Backup Operators" },
            { "S-1-5-32-554", @"BUILTIN\Pre-Windows 2000 Compatible Access" }, { "S-1-5-32-560", @"BUILTIN\Windows Authorization Access Group" },
            { "S-1-5-32-561", @"BUILTIN\Terminal Server License Servers" },
        };

        public static string NameOf(string sid)
        {
            for (int i = 0; i < Accounts.GetLength(0); i++)
                if (Accounts[i, 0] == sid)
                    return Accounts[i, 1];
            return null;
        }

        /// <summary>By the full name or, as LookupAccountName allows, by the name without its authority.</summary>
        public static string SidOf(string name)
        {
            for (int i = 0; i < Accounts.GetLength(0); i++)
            {
                string full = Accounts[i, 1];
                if (string.Equals(full, name, StringComparison.OrdinalIgnoreCase) ||
                    string.Equals(full.Substring(full.IndexOf('\\') + 1), name, StringComparison.OrdinalIgnoreCase))
                    return Accounts[i, 0];
            }
            return null;
        }
    }

    /// <summary>
    /// Carries only a message in this stub. The real exception also lists the references that could
    /// not be translated in UnmappedIdentities.
    /// </summary>
    public sealed class IdentityNotMappedException : SystemException
    {
        public IdentityNotMappedException(string message)
            : base(message)
        {
        }
    }
}
