/*
 * Holds two pass-through classes that map person attributes in the object cache to string
 * properties. PersonClass covers the surname and phone number, and OrganizationalPersonClass adds
 * address, contact and job fields on top of it. Each getter uses an as-cast, so a missing or
 * non-string attribute gives null instead of throwing. Each setter hands its value to the cache
 * unchanged under the same attribute name, so a get after a set reads through the same cache
 * entry.
 */
using System;

using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services;
using NLog;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.Classes
{
    /// <summary>
    /// The base class of OrganizationalPersonClass, so its two properties are also available on
    /// organizational persons.
    /// </summary>
    public class PersonClass : CommonProperties, IPersonClass
    {
        public PersonClass(IObjectCache cache, IMultiValueAttributeReader reader)
          : base(cache, reader)
        {
        }

        #region IPersonClass members

        /// <summary>
        /// The property name and the stored attribute name differ; LastName is kept under "sn".
        /// </summary>
        public string LastName
        {
            get { return Cache.GetAttributeValue("sn") as String; }
            set { Cache.SetAttributeValue("sn", value); }
        }

        public string PhoneNumber
        {
            get { return Cache.GetAttributeValue("telephoneNumber") as String; }
            set { Cache.SetAttributeValue("telephoneNumber", value); }
        }

        #endregion
    }

    /// <summary>
    /// This adds no state of its own; every property reads and writes the shared Cache inherited
    /// from the base classes.
    /// </summary>
    public class OrganizationalPersonClass : PersonClass, IOrganizationalPersonClass
    {
        public OrganizationalPersonClass(IObjectCache cache, IMultiValueAttributeReader reader)
          : base(cache, reader)
        {
        }

        #region IOrganizationalPersonClass members

        /// <summary>
        /// City is kept under the short attribute name "l", so searches on the cache must use that
        /// name.
        /// </summary>
        public string City
        {
            get { return Cache.GetAttributeValue("l") as String; }
            set { Cache.SetAttributeValue("l", value); }
        }

        public string Company
        {
            get { return Cache.GetAttributeValue("company") as String; }
            set { Cache.SetAttributeValue("company", value); }
        }

        public string Department
        {
            get { return Cache.GetAttributeValue("department") as String; }
            set { Cache.SetAttributeValue("department", value); }
        }

        public string Email
        {
            get { return Cache.GetAttributeValue("mail") as String; }
            set { Cache.SetAttributeValue("mail", value); }
        }

        public string Fax
        {
            get { return Cache.GetAttributeValue("facsimileTelephoneNumber") as String; }
            set { Cache.SetAttributeValue("facsimileTelephoneNumber", value); }
        }

        public string FirstName
        {
            get { return Cache.GetAttributeValue("givenName") as String; }
            set { Cache.SetAttributeValue("givenName", value); }
        }

        public string HomePhone
        {
            get { return Cache.GetAttributeValue("homePhone") as String; }
            set { Cache.SetAttributeValue("homePhone", value); }
        }

        public string Initials
        {
            get { return Cache.GetAttributeValue("initials") as String; }
            set { Cache.SetAttributeValue("initials", value); }
        }

        /// <summary>
        /// The value is returned exactly as stored, with no lookup or parsing of the referenced
        /// object.
        /// </summary>
        public string Manager
        {
            get { return Cache.GetAttributeValue("manager") as String; }
            set { Cache.SetAttributeValue("manager", value); }
        }

        public string MobilePhone
        {
            get { return Cache.GetAttributeValue("mobile") as String; }
            set { Cache.SetAttributeValue("mobile", value); }
        }

        /// <summary>
        /// Office maps to "physicalDeliveryOfficeName", not to an attribute named "office".
        /// </summary>
        public string Office
        {
            get { return Cache.GetAttributeValue("physicalDeliveryOfficeName") as string; }
            set { Cache.SetAttributeValue("physicalDeliveryOfficeName", value); }
        }

        public string Pager
        {
            get { return Cache.GetAttributeValue("pager") as string; }
            set { Cache.SetAttributeValue("pager", value); }
        }

        public string PostalCode
        {
            get { return Cache.GetAttributeValue("postalCode") as String; }
            set { Cache.SetAttributeValue("postalCode", value); }
        }

        public string PostOfficeBox
        {
            get { return Cache.GetAttributeValue("postOfficeBox") as String; }
            set { Cache.SetAttributeValue("postOfficeBox", value); }
        }

        /// <summary>
        /// State or province is kept under "st".
        /// </summary>
        public string StateOrProvince
        {
            get { return Cache.GetAttributeValue("st") as String; }
            set { Cache.SetAttributeValue("st", value); }
        }

        public string StreetAddress
        {
            get { return Cache.GetAttributeValue("streetAddress") as String; }
            set { Cache.SetAttributeValue("streetAddress", value); }
        }

        /// <summary>
        /// Title is a plain string pass-through like the other properties, and null comes back when
        /// it is unset.
        /// </summary>
        public string Title
        {
            get { return Cache.GetAttributeValue("title") as String; }
            set { Cache.SetAttributeValue("title", value); }
        }

        #endregion
    }
}
