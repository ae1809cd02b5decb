// Stand-in for Windows' security-descriptor conversions (self-relative binary form and SDDL), which System.Security.AccessControl calls in advapi32.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Security.Principal;
using System.Text;
using SybeTix.Stubs;

namespace System.Security.AccessControl
{
    /// <summary>One access control entry: the plain and object allow, deny and audit kinds are read; other kinds keep their bytes.</summary>
    internal sealed class Ace
    {
        public const byte Allowed = 0, Denied = 1, Audit = 2, AllowedObject = 5, DeniedObject = 6, AuditObject = 7;
        public const byte ObjectInherit = 0x1, ContainerInherit = 0x2, NoPropagate = 0x4, InheritOnly = 0x8, Inherited = 0x10, AuditSuccess = 0x40, AuditFailure = 0x80;

        public byte Type;
        public byte Flags;
        public int Mask;
        public ObjectAceFlags ObjectFlags;
        public Guid ObjectType;
        public Guid InheritedObjectType;
        public SecurityIdentifier Sid;
        public byte[] Opaque;

        public bool IsObject
        {
            get { return Type == AllowedObject || Type == DeniedObject || Type == AuditObject; }
        }

        public bool IsAccess
        {
            get { return Opaque == null && Type != Audit && Type != AuditObject; }
        }

        public bool IsInherited
        {
            get { return (Flags & Inherited) != 0; }
        }

        public AccessControlType Qualifier
        {
            get { return Type == Denied || Type == DeniedObject ? AccessControlType.Deny : AccessControlType.Allow; }
        }

        /// <summary>Same kind, flags, trustee and object types; the mask may differ.</summary>
        public bool SameButMask(Ace other)
        {
            return Opaque == null && other.Opaque == null && Type == other.Type && Flags == other.Flags && Sid == other.Sid &&
                   ObjectFlags == other.ObjectFlags && ObjectType == other.ObjectType && InheritedObjectType == other.InheritedObjectType;
        }

        public int Length
        {
            get
            {
                if (Opaque != null)
                    return Opaque.Length;
                int length = 8 + Sid.BinaryLength;
                if (IsObject)
                {
                    length += 4;
                    if ((ObjectFlags & ObjectAceFlags.ObjectAceTypePresent) != 0)
                        length += 16;
                    if ((ObjectFlags & ObjectAceFlags.InheritedObjectAceTypePresent) != 0)
                        length += 16;
                }
                return length;
            }
        }
    }

    /// <summary>Owner, group, control flags and the two ACLs of a security descriptor, with its binary and SDDL forms.</summary>
    internal sealed class SecurityDescriptorForm
    {
        public const int DaclPresent = 0x4, SaclPresent = 0x10, DaclAutoInheritRequired = 0x100, SaclAutoInheritRequired = 0x200,
            DaclAutoInherited = 0x400, SaclAutoInherited = 0x800, DaclProtected = 0x1000, SaclProtected = 0x2000, SelfRelative = 0x8000;

        public int Control = DaclPresent | SelfRelative;
        public SecurityIdentifier Owner;
        public SecurityIdentifier Group;
        public List<Ace> Sacl;
        public List<Ace> Dacl = new List<Ace>();
        public byte SaclRevision = 2, DaclRevision = 2;

        private const int DaclParts = DaclPresent | 0x8 | DaclAutoInheritRequired | DaclAutoInherited | DaclProtected;
        private const int SaclParts = SaclPresent | 0x20 | SaclAutoInheritRequired | SaclAutoInherited | SaclProtected;

        /// <summary>Takes over the parts that SecurityMasks name (owner 1, group 2, DACL 4, SACL 8) from another descriptor.</summary>
        public void TakeFrom(SecurityDescriptorForm other, int securityMasks)
        {
            if ((securityMasks & 1) != 0)
                Owner = other.Owner;
            if ((securityMasks & 2) != 0)
                Group = other.Group;
            if ((securityMasks & 4) != 0)
            {
                Dacl = other.Dacl;
                Control = (Control & ~DaclParts) | (other.Control & DaclParts);
            }
            if ((securityMasks & 8) != 0)
            {
                Sacl = other.Sacl;
                Control = (Control & ~SaclParts) | (other.Control & SaclParts);
            }
        }

        #region Binary form

        public static SecurityDescriptorForm FromBinary(byte[] bytes)
        {
            if (bytes == null)
                throw new ArgumentNullException("binaryForm");
            if (bytes.Length < 20 || bytes[0] != 1)
                throw new ArgumentException("The binary form is not a valid security descriptor.", "binaryForm");
            var sd = new SecurityDescriptorForm { Control = BitConverter.ToUInt16(bytes, 2) | SelfRelative };
            int owner = BitConverter.ToInt32(bytes, 4), group = BitConverter.ToInt32(bytes, 8), sacl = BitConverter.ToInt32(bytes, 12), dacl = BitConverter.ToInt32(bytes, 16);
            sd.Owner = owner == 0 ? null : new SecurityIdentifier(bytes, owner);
            sd.Group = group == 0 ? null : new SecurityIdentifier(bytes, group);
            sd.Sacl = (sd.Control & SaclPresent) != 0 && sacl != 0 ? ReadAcl(bytes, sacl, out sd.SaclRevision) : null;
            sd.Dacl = (sd.Control & DaclPresent) != 0 && dacl != 0 ? ReadAcl(bytes, dacl, out sd.DaclRevision) : null;
            return sd;
        }

        private static List<Ace> ReadAcl(byte[] bytes, int offset, out byte revision)
        {
            if (offset + 8 > bytes.Length)
                throw new ArgumentException("The binary form is not a valid security descriptor.", "binaryForm");
            revision = bytes[offset];
            int size = BitConverter.ToUInt16(bytes, offset + 2), count = BitConverter.ToUInt16(bytes, offset + 4);
            if (offset + size > bytes.Length)
                throw new ArgumentException("The binary form is not a valid security descriptor.", "binaryForm");
            var aces = new List<Ace>(count);
            int p = offset + 8;
            for (int i = 0; i < count; i++)
            {
                if (p + 4 > offset + size)
                    throw new ArgumentException("The binary form is not a valid security descriptor.", "binaryForm");
                int length = BitConverter.ToUInt16(bytes, p + 2);
                if (length < 4 || p + length > offset + size)
                    throw new ArgumentException("The binary form is not a valid security descriptor.", "binaryForm");
                var ace = new Ace { Type = bytes[p], Flags = bytes[p + 1] };
                if (ace.Type <= Ace.AuditObject && ace.Type != 3 && ace.Type != 4)
                {
                    ace.Mask = BitConverter.ToInt32(bytes, p + 4);
                    int q = p + 8;
                    if (ace.IsObject)
                    {
                        ace.ObjectFlags = (ObjectAceFlags)BitConverter.ToInt32(bytes, q);
                        q += 4;
                        if ((ace.ObjectFlags & ObjectAceFlags.ObjectAceTypePresent) != 0)
                        {
                            ace.ObjectType = new Guid(new ReadOnlySpan<byte>(bytes, q, 16));
                            q += 16;
                        }
                        if ((ace.ObjectFlags & ObjectAceFlags.InheritedObjectAceTypePresent) != 0)
                        {
                            ace.InheritedObjectType = new Guid(new ReadOnlySpan<byte>(bytes, q, 16));
                            q += 16;
                        }
                    }
                    ace.Sid = new SecurityIdentifier(bytes, q);
                }
                else
                {
                    ace.Opaque = new byte[length];
                    Array.Copy(bytes, p, ace.Opaque, 0, length);
                }
                aces.Add(ace);
                p += length;
            }
            return aces;
        }

        /// <summary>Writes the self-relative form: header, owner, group, SACL, DACL.</summary>
        public byte[] ToBinary()
        {
            int length = 20 + (Owner == null ? 0 : Owner.BinaryLength) + (Group == null ? 0 : Group.BinaryLength) + AclLength(Sacl) + AclLength(Dacl);
            var bytes = new byte[length];
            int control = Control | SelfRelative;
            if (Sacl != null)
                control |= SaclPresent;
            if (Dacl != null)
                control |= DaclPresent;
            bytes[0] = 1;
            BitConverter.TryWriteBytes(new Span<byte>(bytes, 2, 2), (ushort)control);
            int p = 20;
            if (Owner != null)
            {
                BitConverter.TryWriteBytes(new Span<byte>(bytes, 4, 4), p);
                Owner.GetBinaryForm(bytes, p);
                p += Owner.BinaryLength;
            }
            if (Group != null)
            {
                BitConverter.TryWriteBytes(new Span<byte>(bytes, 8, 4), p);
                Group.GetBinaryForm(bytes, p);
                p += Group.BinaryLength;
            }
            if (Sacl != null)
            {
                BitConverter.TryWriteBytes(new Span<byte>(bytes, 12, 4), p);
                p = WriteAcl(bytes, p, Sacl, SaclRevision);
            }
            if (Dacl != null)
            {
                BitConverter.TryWriteBytes(new Span<byte>(bytes, 16, 4), p);
                WriteAcl(bytes, p, Dacl, DaclRevision);
            }
            return bytes;
        }

        private static int AclLength(List<Ace> acl)
        {
            if (acl == null)
                return 0;
            int length = 8;
            foreach (Ace ace in acl)
                length += ace.Length;
            return length;
        }

        private static int WriteAcl(byte[] bytes, int offset, List<Ace> acl, byte revision)
        {
            bool hasObjectAces = acl.Exists(a => a.IsObject);
            bytes[offset] = hasObjectAces ? (byte)4 : Math.Max(revision, (byte)2);
            BitConverter.TryWriteBytes(new Span<byte>(bytes, offset + 2, 2), (ushort)AclLength(acl));
            BitConverter.TryWriteBytes(new Span<byte>(bytes, offset + 4, 2), (ushort)acl.Count);
            int p = offset + 8;
            foreach (Ace ace in acl)
            {
                if (ace.Opaque != null)
                {
                    Array.Copy(ace.Opaque, 0, bytes, p, ace.Opaque.Length);
                    p += ace.Opaque.Length;
                    continue;
                }
                bytes[p] = ace.Type;
                bytes[p + 1] = ace.Flags;
                BitConverter.TryWriteBytes(new Span<byte>(bytes, p + 2, 2), (ushort)ace.Length);
                BitConverter.TryWriteBytes(new Span<byte>(bytes, p + 4, 4), ace.Mask);
                int q = p + 8;
                if (ace.IsObject)
                {
                    BitConverter.TryWriteBytes(new Span<byte>(bytes, q, 4), (int)ace.ObjectFlags);
                    q += 4;
                    if ((ace.ObjectFlags & ObjectAceFlags.ObjectAceTypePresent) != 0)
                    {
                        ace.ObjectType.TryWriteBytes(new Span<byte>(bytes, q, 16));
                        q += 16;
                    }
                    if ((ace.ObjectFlags & ObjectAceFlags.InheritedObjectAceTypePresent) != 0)
                    {
                        ace.InheritedObjectType.TryWriteBytes(new Span<byte>(bytes, q, 16));
                        q += 16;
                    }
                }
                ace.Sid.GetBinaryForm(bytes, q);
                p += ace.Length;
            }
            return p;
        }

        #endregion

        #region SDDL

        private static readonly string[,] AceTypes = { { "A", "0" }, { "D", "1" }, { "AU", "2" }, { "OA", "5" }, { "OD", "6" }, { "OU", "7" } };

        private static readonly string[,] AceFlagNames = { { "OI", "1" }, { "CI", "2" }, { "NP", "4" }, { "IO", "8" }, { "ID", "16" }, { "SA", "64" }, { "FA", "128" } };

        private static readonly string[,] Rights =
        {
            { "CC", "1" }, { "DC", "2" }, { "LC", "4" }, { "SW", "8" }, { "RP", "16" }, { "WP", "32" }, { "DT", "64" }, { "LO", "128" }, { "CR", "256" },
            { "SD", "65536" }, { "RC", "131072" }, { "WD", "262144" }, { "WO", "524288" },
            { "GA", "268435456" }, { "GX", "536870912" }, { "GW", "1073741824" }, { "GR", "-2147483648" },
        };

        private static readonly string[,] CompositeRights =
        {
            { "FA", "2032127" }, { "FR", "1179785" }, { "FW", "1179926" }, { "FX", "1179808" },
            { "KA", "983103" }, { "KR", "131097" }, { "KW", "131078" }, { "KX", "131097" },
        };

        /// <summary>The SID aliases of SDDL that do not depend on a domain.</summary>
        private static readonly string[,] SidAliases =
        {
            { "WD", "S-1-1-0" }, { "CO", "S-1-3-0" }, { "CG", "S-1-3-1" }, { "OW", "S-1-3-4" }, { "NU", "S-1-5-2" }, { "IU", "S-1-5-4" },
            { "SU", "S-1-5-6" }, { "AN", "S-1-5-7" }, { "ED", "S-1-5-9" }, { "PS", "S-1-5-10" }, { "AU", "S-1-5-11" }, { "RC", "S-1-5-12" },
            { "SY", "S-1-5-18" }, { "LS", "S-1-5-19" }, { "NS", "S-1-5-20" }, { "BA", "S-1-5-32-544" }, { "BU", "S-1-5-32-545" },
            { "BG", "S-1-5-32-546" }, { "PU", "S-1-5-32-547" }, { "AO", "S-1-5-32-548" }, { "SO", "S-1-5-32-549" }, { "PO", "S-1-5-32-550" },
            { "BO", "S-1-5-32-551" }, { "RE", "S-1-5-32-552" }, { "RU", "S-1-5-32-554" }, { "RD", "S-1-5-32-555" }, { "NO", "S-1-5-32-556" },
            { "MU", "S-1-5-32-558" }, { "LU", "S-1-5-32-559" }, { "IS", "S-1-5-32-568" }, { "CY", "S-1-5-32-569" }, { "ER", "S-1-5-32-573" },
            { "CD", "S-1-5-32-574" }, { "RA", "S-1-5-32-575" }, { "ES", "S-1-5-32-576" }, { "MS", "S-1-5-32-577" }, { "HA", "S-1-5-32-578" },
            { "AC", "S-1-15-2-1" }, { "LW", "S-1-16-4096" }, { "ME", "S-1-16-8192" }, { "MP", "S-1-16-8448" }, { "HI", "S-1-16-12288" },
            { "SI", "S-1-16-16384" },
        };

        /// <summary>The SID aliases of SDDL that name an account of the directory's domain (relative ids).</summary>
        private static readonly string[,] DomainAliases =
        {
            { "RO", "498" }, { "LA", "500" }, { "LG", "501" }, { "DA", "512" }, { "DU", "513" }, { "DG", "514" }, { "DC", "515" }, { "DD", "516" },
            { "CA", "517" }, { "SA", "518" }, { "EA", "519" }, { "PA", "520" }, { "CN", "522" }, { "AP", "525" }, { "KA", "526" }, { "EK", "527" },
            { "RS", "553" },
        };

        private static SecurityIdentifier domainSid;

        /// <summary>
        /// The domain whose accounts the domain aliases (DA, DU, …) name: on Windows the computer's domain, here the directory
        /// stand-in's, found by translating the account name "Domain Admins" as LookupAccountName does. Null while there is none.
        /// </summary>
        private static SecurityIdentifier DomainSid
        {
            get
            {
                if (domainSid == null)
                {
                    try
                    {
                        DirectoryHook.EnsureLoaded();
                        byte[] sid = DirectoryHook.NameToSid == null ? null : DirectoryHook.NameToSid("Domain Admins");
                        domainSid = sid == null ? null : new SecurityIdentifier(sid, 0).AccountDomainSid;
                    }
                    catch (Exception)
                    {
                        // No directory stand-in, or it knows no such account: the domain aliases stay unresolved.
                    }
                }
                return domainSid;
            }
        }

        private static string Lookup(string[,] table, string key, int from, int to)
        {
            for (int i = 0; i < table.GetLength(0); i++)
                if (string.Equals(table[i, from], key, StringComparison.OrdinalIgnoreCase))
                    return table[i, to];
            return null;
        }

        private static Exception SddlError(string sddl)
        {
            return new ArgumentException(string.Format(CultureInfo.InvariantCulture, "The SDDL form of a security descriptor is invalid: '{0}'.", sddl), "sddlForm");
        }

        public static SecurityDescriptorForm FromSddl(string sddl)
        {
            if (sddl == null)
                throw new ArgumentNullException("sddlForm");
            var sd = new SecurityDescriptorForm { Control = SelfRelative, Dacl = null };
            string s = string.Concat(sddl.Split((char[])null, StringSplitOptions.RemoveEmptyEntries));
            int p = 0;
            while (p < s.Length)
            {
                if (p + 2 > s.Length || s[p + 1] != ':')
                    throw SddlError(sddl);
                char section = char.ToUpperInvariant(s[p]);
                p += 2;
                int end = p;
                while (end < s.Length && !(end + 1 < s.Length && s[end + 1] == ':' && "OGDSogds".IndexOf(s[end]) >= 0))
                {
                    if (s[end] == '(')
                    {
                        int close = s.IndexOf(')', end);
                        if (close < 0)
                            throw SddlError(sddl);
                        end = close;
                    }
                    end++;
                }
                string body = s.Substring(p, end - p);
                p = end;
                switch (section)
                {
                    case 'O':
                        sd.Owner = ParseSid(body, sddl);
                        break;
                    case 'G':
                        sd.Group = ParseSid(body, sddl);
                        break;
                    case 'D':
                        sd.Control |= DaclPresent;
                        sd.Dacl = ParseAcl(body, sddl, ref sd.Control, DaclProtected, DaclAutoInheritRequired, DaclAutoInherited);
                        break;
                    case 'S':
                        sd.Control |= SaclPresent;
                        sd.Sacl = ParseAcl(body, sddl, ref sd.Control, SaclProtected, SaclAutoInheritRequired, SaclAutoInherited);
                        break;
                    default:
                        throw SddlError(sddl);
                }
            }
            return sd;
        }

        private static SecurityIdentifier ParseSid(string text, string sddl)
        {
            if (text.StartsWith("S-", StringComparison.OrdinalIgnoreCase))
                return new SecurityIdentifier(text);
            string sid = Lookup(SidAliases, text, 0, 1);
            if (sid != null)
                return new SecurityIdentifier(sid);
            string rid = Lookup(DomainAliases, text, 0, 1);
            if (rid != null && DomainSid != null)
                return new SecurityIdentifier(DomainSid.Value + "-" + rid);
            throw SddlError(sddl);
        }

        private static List<Ace> ParseAcl(string body, string sddl, ref int control, int isProtected, int autoInheritRequired, int autoInherited)
        {
            int first = body.IndexOf('(');
            string flags = (first < 0 ? body : body.Substring(0, first)).ToUpperInvariant();
            if (flags == "NO_ACCESS_CONTROL")
                return null;
            for (int i = 0; i < flags.Length; i += flags[i] == 'P' ? 1 : 2)
            {
                if (flags[i] == 'P')
                    control |= isProtected;
                else if (string.CompareOrdinal(flags, i, "AI", 0, 2) == 0)
                    control |= autoInherited;
                else if (string.CompareOrdinal(flags, i, "AR", 0, 2) == 0)
                    control |= autoInheritRequired;
                else
                    throw SddlError(sddl);
            }
            var aces = new List<Ace>();
            for (int p = first; p >= 0 && p < body.Length;)
            {
                int close = body.IndexOf(')', p);
                if (body[p] != '(' || close < 0)
                    throw SddlError(sddl);
                aces.Add(ParseAce(body.Substring(p + 1, close - p - 1), sddl));
                p = close + 1;
            }
            return aces;
        }

        private static Ace ParseAce(string text, string sddl)
        {
            string[] fields = text.Split(';');
            // Only the six plain and object allow, deny and audit kinds parse in this stub. Other
            // ACE strings that Windows accepts, such as ML for a mandatory label, make it throw.
            string type = fields.Length >= 6 ? Lookup(AceTypes, fields[0], 0, 1) : null;
            if (type == null)
                throw SddlError(sddl);
            var ace = new Ace { Type = byte.Parse(type, CultureInfo.InvariantCulture) };
            string flags = fields[1];
            for (int i = 0; i < flags.Length; i += 2)
            {
                string flag = i + 2 <= flags.Length ? Lookup(AceFlagNames, flags.Substring(i, 2), 0, 1) : null;
                if (flag == null)
                    throw SddlError(sddl);
                ace.Flags |= byte.Parse(flag, CultureInfo.InvariantCulture);
            }
            ace.Mask = ParseRights(fields[2], sddl);
            if (ace.IsObject)
            {
                if (fields[3].Length > 0)
                {
                    ace.ObjectType = Guid.Parse(fields[3]);
                    ace.ObjectFlags |= ObjectAceFlags.ObjectAceTypePresent;
                }
                if (fields[4].Length > 0)
                {
                    ace.InheritedObjectType = Guid.Parse(fields[4]);
                    ace.ObjectFlags |= ObjectAceFlags.InheritedObjectAceTypePresent;
                }
            }
            else if (fields[3].Length > 0 || fields[4].Length > 0)
            {
                throw SddlError(sddl);
            }
            ace.Sid = ParseSid(fields[5], sddl);
            return ace;
        }

        private static int ParseRights(string text, string sddl)
        {
            if (text.StartsWith("0x", StringComparison.OrdinalIgnoreCase))
                return (int)uint.Parse(text.Substring(2), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture);
            if (text.Length > 0 && char.IsDigit(text[0]))
                return (int)uint.Parse(text, CultureInfo.InvariantCulture);
            int mask = 0;
            for (int i = 0; i < text.Length; i += 2)
            {
                string code = i + 2 <= text.Length ? text.Substring(i, 2) : null;
                string value = code == null ? null : Lookup(Rights, code, 0, 1) ?? Lookup(CompositeRights, code, 0, 1);
                if (value == null)
                    throw SddlError(sddl);
                mask |= int.Parse(value, CultureInfo.InvariantCulture);
            }
            return mask;
        }

        public string ToSddl(AccessControlSections sections)
        {
            var sb = new StringBuilder();
            if ((sections & AccessControlSections.Owner) != 0 && Owner != null)
                sb.Append("O:").Append(FormatSid(Owner));
            if ((sections & AccessControlSections.Group) != 0 && Group != null)
                sb.Append("G:").Append(FormatSid(Group));
            if ((sections & AccessControlSections.Access) != 0 && (Control & DaclPresent) != 0)
                AppendAcl(sb, 'D', Dacl, DaclProtected, DaclAutoInheritRequired, DaclAutoInherited);
            if ((sections & AccessControlSections.Audit) != 0 && (Control & SaclPresent) != 0)
                AppendAcl(sb, 'S', Sacl, SaclProtected, SaclAutoInheritRequired, SaclAutoInherited);
            return sb.ToString();
        }

        private void AppendAcl(StringBuilder sb, char name, List<Ace> acl, int isProtected, int autoInheritRequired, int autoInherited)
        {
            sb.Append(name).Append(':');
            if (acl == null)
            {
                sb.Append("NO_ACCESS_CONTROL");
                return;
            }
            if ((Control & isProtected) != 0)
                sb.Append('P');
            if ((Control & autoInheritRequired) != 0)
                sb.Append("AR");
            if ((Control & autoInherited) != 0)
                sb.Append("AI");
            foreach (Ace ace in acl)
            {
                // ACEs kept only as bytes are left out of the SDDL here, so parsing this output
                // again loses them. Windows writes the kinds it knows, such as a mandatory-label
                // ACE as ML.
                if (ace.Opaque != null)
                    continue;
                sb.Append('(').Append(Lookup(AceTypes, ace.Type.ToString(CultureInfo.InvariantCulture), 1, 0)).Append(';');
                for (int i = 0; i < AceFlagNames.GetLength(0); i++)
                    if ((ace.Flags & int.Parse(AceFlagNames[i, 1], CultureInfo.InvariantCulture)) != 0)
                        sb.Append(AceFlagNames[i, 0]);
                sb.Append(';').Append(FormatRights(ace.Mask)).Append(';');
                if ((ace.ObjectFlags & ObjectAceFlags.ObjectAceTypePresent) != 0)
                    sb.Append(ace.ObjectType.ToString("D"));
                sb.Append(';');
                if ((ace.ObjectFlags & ObjectAceFlags.InheritedObjectAceTypePresent) != 0)
                    sb.Append(ace.InheritedObjectType.ToString("D"));
                sb.Append(';').Append(FormatSid(ace.Sid)).Append(')');
            }
        }

        private static string FormatRights(int mask)
        {
            var sb = new StringBuilder();
            int rest = mask;
            for (int i = 0; i < Rights.GetLength(0); i++)
            {
                int bit = int.Parse(Rights[i, 1], CultureInfo.InvariantCulture);
                if ((rest & bit) != 0)
                {
                    sb.Append(Rights[i, 0]);
                    rest &= ~bit;
                }
            }
            return rest == 0 ? sb.ToString() : "0x" + mask.ToString("x", CultureInfo.InvariantCulture);
        }

        private static string FormatSid(SecurityIdentifier sid)
        {
            string alias = Lookup(SidAliases, sid.Value, 1, 0);
            if (alias != null)
                return alias;
            SecurityIdentifier domain = sid.AccountDomainSid;
            if (domain != null && domain == DomainSid && sid.Value.Length > domain.Value.Length)
            {
                alias = Lookup(DomainAliases, sid.Value.Substring(domain.Value.Length + 1), 1, 0);
                if (alias != null)
                    return alias;
            }
            return sid.Value;
        }

        #endregion
    }
}
