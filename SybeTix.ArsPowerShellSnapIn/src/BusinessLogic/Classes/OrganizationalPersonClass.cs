using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Classes
{
   /// <summary>
   /// Each property maps to exactly one single-valued string attribute. Reads give null when the
   /// attribute is absent or not a string. Writes pass the value to the cache with no format or
   /// length checks, so renaming a property never changes the attribute it touches.
   /// </summary>
   public class OrganizationalPersonClass : PersonClass, IOrganizationalPersonClass
   {
      /// <summary>
      /// Initializes a new instance of <see cref="OrganizationalPersonClass"/> with the specified
      /// cache and attribute reader.
      /// </summary>
      /// <param name="cache">
      /// An object cache.
      /// </param>
      /// <param name="reader">
      /// A multi value atribute reader.
      /// </param>
      public OrganizationalPersonClass(IObjectCache cache, IMultiValueAttributeReader reader)
         : base(cache, reader)
      {
      }

      /// <summary>
      /// Gets or sets the city or locality in which the user or contact resides.
      /// </summary>
      public string City
      {
         get
         {
            // "l" is the schema name for locality, which holds the city.
            return Cache.GetAttributeValue("l") as string;
         }
         set
         {
            Cache.SetAttributeValue("l", value);
         }
      }

      /// <summary>
      /// Gets or sets the name of the company for which the user or contact works.
      /// </summary>
      public string Company
      {
         get
         {
            return Cache.GetAttributeValue("company") as string;
         }
         set
         {
            Cache.SetAttributeValue("company", value);
         }
      }

      /// <summary>
      /// Gets or sets the department in a company with which the user or contact is affiliated.
      /// </summary>
      public string Department
      {
         get
         {
            return Cache.GetAttributeValue("department") as string;
         }
         set
         {
            Cache.SetAttributeValue("department", value);
         }
      }

      /// <summary>
      /// Gets or sets the e-mail address of the user or contact.
      /// </summary>
      public string Email
      {
         get
         {
            // Reads only the single "mail" attribute, not any list of proxy addresses.
            return Cache.GetAttributeValue("mail") as string;
         }
         set
         {
            Cache.SetAttributeValue("mail", value);
         }
      }

      /// <summary>
      /// Gets or sets the fax phone number of the user.
      /// </summary>
      public string Fax
      {
         get
         {
            // The schema name is facsimileTelephoneNumber, not "fax".
            return Cache.GetAttributeValue("facsimileTelephoneNumber") as string;
         }
         set
         {
            Cache.SetAttributeValue("facsimileTelephoneNumber", value);
         }
      }

      /// <summary>
      /// Gets or sets the user's first name or given name.
      /// </summary>
      public string FirstName
      {
         get
         {
            // "givenName" holds the first name; the initials are kept apart in "initials".
            return Cache.GetAttributeValue("givenName") as string;
         }
         set
         {
            Cache.SetAttributeValue("givenName", value);
         }
      }

      /// <summary>
      /// Gets or sets the home phone number of the user.
      /// </summary>
      public string HomePhone
      {
         get
         {
            return Cache.GetAttributeValue("homePhone") as string;
         }
         set
         {
            Cache.SetAttributeValue("homePhone", value);
         }
      }

      /// <summary>
      /// Gets or sets the initials of the user.
      /// </summary>
      public string Initials
      {
         get
         {
            return Cache.GetAttributeValue("initials") as string;
         }
         set
         {
            Cache.SetAttributeValue("initials", value);
         }
      }

      /// <summary>
      /// Gets or sets the manager of the user.
      /// </summary>
      public string Manager
      {
         get
         {
            // The manager attribute holds a DN, not a display name.
            return Cache.GetAttributeValue("manager") as string;
         }
         set
         {
            // The string is stored as given, with no check that it is a well-formed DN.
            Cache.SetAttributeValue("manager", value);
         }
      }

      /// <summary>
      /// Gets or sets the mobile phone number of the user.
      /// </summary>
      public string MobilePhone
      {
         get
         {
            return Cache.GetAttributeValue("mobile") as string;
         }
         set
         {
            Cache.SetAttributeValue("mobile", value);
         }
      }

      /// <summary>
      /// Gets or sets the office location.
      /// </summary>
      public string Office
      {
         get
         {
            // The office name is stored in physicalDeliveryOfficeName.
            return Cache.GetAttributeValue("physicalDeliveryOfficeName") as string;
         }
         set
         {
            Cache.SetAttributeValue("physicalDeliveryOfficeName", value);
         }
      }

      /// <summary>
      /// Gets or sets the pager phone number of the user.
      /// </summary>
      public string Pager
      {
         get
         {
            return Cache.GetAttributeValue("pager") as string;
         }
         set
         {
            Cache.SetAttributeValue("pager", value);
         }
      }

      /// <summary>
      /// Gets or sets the postal or zip code of the user.
      /// </summary>
      public string PostalCode
      {
         get
         {
            return Cache.GetAttributeValue("postalCode") as string;
         }
         set
         {
            Cache.SetAttributeValue("postalCode", value);
         }
      }

      /// <summary>
      /// Gets or sets the post office box number of the user.
      /// </summary>
      public string PostOfficeBox
      {
         get
         {
            // Kept separate from streetAddress; each setter writes only its own attribute.
            return Cache.GetAttributeValue("postOfficeBox") as string;
         }
         set
         {
            Cache.SetAttributeValue("postOfficeBox", value);
         }
      }

      /// <summary>
      /// Gets or sets the state or province in which the user or contact resides.
      /// </summary>
      public string StateOrProvince
      {
         get
         {
            // "st" is the schema name for state or province.
            return Cache.GetAttributeValue("st") as string;
         }
         set
         {
            Cache.SetAttributeValue("st", value);
         }
      }

      /// <summary>
      /// Gets or sets the street number and name of the user.
      /// </summary>
      public string StreetAddress
      {
         get
         {
            return Cache.GetAttributeValue("streetAddress") as string;
         }
         set
         {
            Cache.SetAttributeValue("streetAddress", value);
         }
      }

      /// <summary>
      /// Gets or sets the job title of the user.
      /// </summary>
      public string Title
      {
         get
         {
            // This is the job title, not the object's name or display name.
            return Cache.GetAttributeValue("title") as string;
         }
         set
         {
            Cache.SetAttributeValue("title", value);
         }
      }
   }
}
