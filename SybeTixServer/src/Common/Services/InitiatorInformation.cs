/*
 * Extends ObjectInformation with the initiator's host, site, admin flag and group SIDs, laid out
 * for XmlSerializer as attributes and a SavedGroupSid array. GroupSids holds the parsed
 * SecurityIdentifier values used in code. SavedGroupSids is their string form, which is written
 * and read back, and PersistGroupSids decides whether it is written. ShortFriendlyName returns the
 * first non-empty naming value, and Clone copies the identity and initiator fields into a new
 * instance.
 */
using System.Security.Principal;
using System.Xml.Serialization;
using SybeTixServer.Common.Services;
using SybeTixServer.Common.Services.Configuration;

namespace SybeTixServer.Common.Services
{
    public class InitiatorInformation : ObjectInformation
    {
        [XmlAttribute("computer")]
        public string Host
        {
            get { return _host; }
            set { _host = value; }
        }

        [XmlAttribute("site")]
        public string Site
        {
            get { return _site; }
            set { _site = value; }
        }

        [XmlAttribute("isadmin")]
        public bool IsDSAdmin
        {
            get { return _isDSAdmin; }
            set { _isDSAdmin = value; }
        }

        /// <summary>
        /// This follows the XmlSerializer "Specified" convention, so the isadmin attribute is
        /// written only when the flag is true; the empty setter lets deserialization assign it
        /// without effect.
        /// </summary>
        [XmlIgnore]
        public bool IsDSAdminSpecified
        {
            get { return _isDSAdmin; }
            set { /* Not used */ }
        }

        [XmlArrayItem("SavedGroupSid")]
        public string[] SavedGroupSids
        {
            get
            {
                // When persistence is off, the getter returns an empty array, so no SID strings
                // are emitted even if GroupSids is populated.
                if (!PersistGroupSids) return EmptyArray<string>.Instance;
                var sids = new string[_groupSids.Length];
                for (var i = 0; i < sids.Length; i++) sids[i] = _groupSids[i].ToString();
                return sids;
            }
            set
            {
                // Null input counts as zero SIDs. Two SID strings give a two-element array and
                // turn PersistGroupSids on, while null or an empty array clears GroupSids and
                // turns it off. A malformed string makes the SecurityIdentifier constructor throw
                // before _groupSids is replaced.
                var length = value != null ? value.Length : 0;
                var sids = new SecurityIdentifier[length];
                for (var i = 0; i < length; i++) sids[i] = new SecurityIdentifier(value[i]);
                _groupSids = sids;
                PersistGroupSids = length > 0;
            }
        }

        [XmlIgnore]
        public SecurityIdentifier[] GroupSids
        {
            get { return _groupSids; }
            // Rejecting null keeps _groupSids non-null, which SavedGroupSids relies on when it
            // reads Length.
            set { _groupSids = value ?? throw new System.ArgumentNullException("GroupSids"); }
        }

        [XmlIgnore]
        public bool PersistGroupSids { get; set; }

        [XmlAttribute("shortFriendlyName")]
        public string ShortFriendlyName
        {
            get
            {
                if (!string.IsNullOrEmpty(_shortFriendlyName))
                {
                    return _shortFriendlyName;
                }
                // Display name has higher priority than relative distinguished name,
                // because the former is more likely to be in a user-friendly format.
                if (!string.IsNullOrEmpty(DisplayName))
                {
                    return DisplayName;
                }
                if (!string.IsNullOrEmpty(DN))
                {
                    return DNUtils.GetChildName(DN);
                }
                if (NTAccountString != null)
                {
                    return NTAccountString.ToString();
                }
                if (ObjectSidString != null)
                {
                    return ObjectSidString.ToString();
                }
                return string.Empty;
            }
            set
            {
                _shortFriendlyName = value;
            }
        }
        /// <summary>
        /// The clone shares the same GroupSids array instance. _shortFriendlyName is not carried
        /// over, so the clone's ShortFriendlyName comes from the fallback chain.
        /// </summary>
        public InitiatorInformation Clone()
        {
            return new InitiatorInformation()
            {
                DN = this.DN,
                ObjectClass = this.ObjectClass,
                ObjectSid = this.ObjectSid,
                ObjectGuid = this.ObjectGuid,
                NTAccount = this.NTAccount,
                Host = this.Host,
                Site = this.Site,
                IsDSAdmin = this.IsDSAdmin,
                GroupSids = this.GroupSids,
                PersistGroupSids = this.PersistGroupSids,
                DisplayName = this.DisplayName
            };
        }

        private string _host;
        private string _site;
        private bool _isDSAdmin;
        /// <summary>
        /// Starts as the shared empty array so the group SID getters never see null.
        /// </summary>
        private SecurityIdentifier[] _groupSids = EmptyArray<SecurityIdentifier>.Instance;
        private string _shortFriendlyName;
    }
}
