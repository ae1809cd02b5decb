/*
 * Extends ObjectInformation with report fields (name, e-mail, phone, job title, description,
 * deprovisioned flag, reviewer type) serialized as XML attributes, and keeps Name in step with DN.
 * ObjectInformationForReportList groups such entries and treats the reviewer type as a role:
 * Manager and ManagedBy each resolve to the first entry of that type, and SecondaryOwners to all
 * of them. The Set methods first remove the current holders of a role. They then add only new
 * entries that carry the matching type and are not empty, and their bool result tells whether the
 * input was accepted.
 */
using System;
using System.Collections.Generic;
using SybeTixServer.Common.Services.Configuration;
using SybeTixServer.XmlObjects;
using System.Xml.Serialization;

namespace SybeTixServer.Common.Services
{
    [Obsolete]
    public class ObjectInformationForReport : ObjectInformation
    {
        public ObjectInformationForReport()
        {
        }

        public ObjectInformationForReport(ObjectInformation source) : base(source)
        {
        }

        /// <summary>
        /// Chains to the copying constructor, then tags the copy with the reviewer role.
        /// </summary>
        public ObjectInformationForReport(ObjectInformation source, AttestationReviewerType type) : this(source)
        {
            AttestationReviewerType = type;
        }

        public ObjectInformationForReport(AttestationReviewerType type)
        {
            AttestationReviewerType = type;
        }


        [XmlAttribute("name")]
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        /// <summary>
        /// Distinguished name.
        /// </summary>
        [XmlAttribute("dn")]
        public override string DN {
            get { return base.DN;}
            // The base DN is stored before Name is derived from it. A null or empty DN leaves the
            // previous Name untouched.
            set
            {
                base.DN = value;
                if (!string.IsNullOrEmpty(value))
                {
                    _name = DNUtils.GetChildName(value);

                }
            }
        }

        /// <summary>
        /// Email address.
        /// </summary>
        [XmlAttribute("email")]
        public string Email
        {
            get { return _email; }
            set
            {
                // Null or empty values are ignored, so once an e-mail is set it cannot be cleared
                // through this property.
                if (!string.IsNullOrEmpty(value))
                {
                    _email = value;
                }
            }
        }

        /// <summary>
        /// Telephone number.
        /// </summary>
        [XmlAttribute("telephone")]
        public string Telephone
        {
            get { return _telephone; }
            set { _telephone = value; }
        }

        /// <summary>
        /// Job title.
        /// </summary>
        [XmlAttribute("jobTitle")]
        public string JobTitle
        {
            get { return _jobTitle; }
            set { _jobTitle = value; }
        }

        [XmlAttribute("description")]
        public string Description
        {
            get { return _description; }
            set
            {
                // Same rule as Email: empty input keeps the earlier description.
                if (!string.IsNullOrEmpty(value))
                {
                    _description = value;
                }
            }
        }

        [XmlAttribute("deprovisioned")]
        public bool IsDeprovisioned
        {
            get { return _deprovisioned; }
            set { _deprovisioned = value; }
        }

        [XmlAttribute("reviewerType")]
        public AttestationReviewerType AttestationReviewerType
        {
            get {
                return _attestationReviewerType;
            }

            set
            {
                _attestationReviewerType = value;
            }
        }

        /// <summary>
        /// Falls back much like InitiatorInformation.ShortFriendlyName, but skips DisplayName and
        /// uses GetFriendlyNamebyDN for the DN step. The result is empty, never null, when nothing
        /// is set.
        /// </summary>
        [XmlAttribute("friendlyNameForAttestationReview")]
        public string FriendlyNameForAttestationReview
        {
            get
            {
                if (!string.IsNullOrEmpty(_friendlyNameForAttestationReview))
                {
                    return _friendlyNameForAttestationReview;
                }

                if (!string.IsNullOrEmpty(DN))
                {
                    return GetFriendlyNamebyDN(DN);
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
            set { _friendlyNameForAttestationReview = value; }
        }

        private string _email;
        private string _telephone;
        private string _jobTitle;
        private string _description;
        private string _name;
        private bool _deprovisioned;
        private string _friendlyNameForAttestationReview;
        private AttestationReviewerType _attestationReviewerType;
    }

    public class ObjectInformationForReportList : ObjectInformationList
    {
        /// <summary>
        /// Shallow copy: the new list holds the same entry instances, so a change to an entry
        /// through one list shows in the other.
        /// </summary>
        public ObjectInformationForReportList Clone()
        {
            var clone = new ObjectInformationForReportList();
            clone.AddRange(this);
            return clone;
        }


        public ObjectInformation Manager
        {
            get
            {
                return GetOwner(AttestationReviewerType.Manager);
            }
        }

        /// <summary>
        /// The old manager is removed before the argument is checked, so passing null or an entry
        /// with another reviewer type clears the manager and returns false. An entry of the right
        /// type that IsEmpty reports as empty also clears it, but returns true. Only the first
        /// Manager entry is removed, since Manager stops at the first match.
        /// </summary>
        public bool SetManager(ObjectInformationForReport newManager)
        {
            var oldManager = Manager;
            if (oldManager != null)
            {
                Remove(oldManager);
            }
            if (newManager == null || newManager.AttestationReviewerType != AttestationReviewerType.Manager)
            {
                return false;
            }
            if (!newManager.IsEmpty())
            {
                Add(newManager);
            }
            return true;
        }


        public ObjectInformation ManagedBy
        {
            get
            {
                return GetOwner(AttestationReviewerType.ManagedBy);
            }
        }

        /// <summary>
        /// Same steps and results as SetManager, applied to the ManagedBy role.
        /// </summary>
        public bool SetManagedBy(ObjectInformationForReport newManagedBy)
        {
            var oldManagedBy = ManagedBy;
            if (oldManagedBy != null)
            {
                Remove(oldManagedBy);
            }

            if (newManagedBy == null || newManagedBy.AttestationReviewerType != AttestationReviewerType.ManagedBy)
            {
                return false;
            }
            if (!newManagedBy.IsEmpty())
            {
                Add(newManagedBy);
            }
            return true;
        }

        /// <summary>
        /// Filters lazily on each enumeration; entries that are not ObjectInformationForReport are
        /// skipped.
        /// </summary>
        public IEnumerable<ObjectInformation> SecondaryOwners
        {
            get
            {
                foreach (var item in this)
                {
                    if (item is ObjectInformationForReport info && info.AttestationReviewerType == AttestationReviewerType.SecondaryOwner)
                    {
                        yield return info;
                    }
                }
            }
        }

        public bool SetSecondaryOwners(ObjectInformationForReportList newSecondaryOwners)
        {
            // The matches are copied into a List first, because removing items while the lazy
            // SecondaryOwners iterator walks this list would change it mid-enumeration.
            var oldSecondaryOwners = new List<ObjectInformation>(SecondaryOwners);
            foreach (ObjectInformationForReport item in oldSecondaryOwners)
            {
                Remove(item);
            }

            // A null argument still leaves the role emptied.
            if (newSecondaryOwners == null)
            {
                return false;
            }

            bool result = true;
            // Invalid entries are skipped without stopping the loop. For example, three entries
            // with one empty give two added owners and a false result.
            foreach (ObjectInformationForReport item in newSecondaryOwners)
            {
                if (item.AttestationReviewerType != AttestationReviewerType.SecondaryOwner || item.IsEmpty())
                {
                    result = false;
                }
                else
                {
                    Add(item);
                }
            }
            return result;
        }

        /// <summary>
        /// Returns the first entry whose reviewer type matches, or null when none does, as with an
        /// empty list.
        /// </summary>
        private ObjectInformationForReport GetOwner(AttestationReviewerType ownerType)
        {
            foreach (var item in this)
            {
                if (item is ObjectInformationForReport info && info.AttestationReviewerType == ownerType)
                {
                    return info;
                }
            }
            return null;
        }
    }
}
