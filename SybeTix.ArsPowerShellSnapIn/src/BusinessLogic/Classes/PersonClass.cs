using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services;
using SybeTix.ArsPowerShellSnapIn.DirectoryAccess;
using SybeTix.ArsPowerShellSnapIn.DirectoryAccess.PropertyAdapter;
using SybeTix.ArsPowerShellSnapIn.DirectoryAccess.PropertyConversion;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Classes
{
   /// <summary>
   /// Wraps person attributes. Each getter returns null when its attribute is absent or not a
   /// string; each setter passes the value to the cache unchanged.
   /// </summary>
   public class PersonClass : CommonProperties, IPersonClass
   {
      /// <summary>
      /// Initializes a new instance of <see cref="PersonClass"/> with the specified
      /// cache and attribute reader.
      /// </summary>
      /// <param name="cache">
      /// An object cache.
      /// </param>
      /// <param name="reader">
      /// A multi value atribute reader.
      /// </param>
      public PersonClass(IObjectCache cache, IMultiValueAttributeReader reader)
         : base(cache, reader)
      {
      }

      /// <summary>
      /// Gets or sets the last name or surname of the user.
      /// </summary>
      public string LastName
      {
         get
         {
            // "sn" is the schema name for the surname.
            return Cache.GetAttributeValue("sn") as string;
         }
         set
         {
            // Null and empty strings are passed through unchecked.
            Cache.SetAttributeValue("sn", value);
         }
      }

      /// <summary>
      /// Gets or sets the primary telephone number of the user.
      /// </summary>
      public string PhoneNumber
      {
         get
         {
            return Cache.GetAttributeValue("telephoneNumber") as string;
         }
         set
         {
            // No phone-number format is enforced here.
            Cache.SetAttributeValue("telephoneNumber", value);
         }
      }
   }
}
