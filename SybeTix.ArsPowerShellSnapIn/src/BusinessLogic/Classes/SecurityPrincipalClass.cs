using System.Security.Principal;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services;
using SybeTix.ArsPowerShellSnapIn.DirectoryAccess;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Classes
{
   //****************************************************************************************************
   /// <summary>
   /// Implementation of object of securityPrincipal class.
   /// </summary>
   //****************************************************************************************************
   public class SecurityPrincipalClass : CommonProperties, ISecurityPrincipalClass
   {
      /// <summary>
      /// Used only to translate the SID into an NT account name.
      /// </summary>
      private readonly IDirectory _directory;
      
      //****************************************************************************************************
      /// <summary>
      /// Initializes a new instance of <see cref="SecurityPrincipalClass"/> with the specified cache,
      /// multi value attribute reader and directory.
      /// </summary>
      /// <param name="cache">
      /// An object cache.
      /// </param>
      /// <param name="reader">
      /// Multi value attribute reader.
      /// </param>
      /// <param name="directory">
      /// A directory
      /// </param>
      //****************************************************************************************************
      public SecurityPrincipalClass(IObjectCache cache, IMultiValueAttributeReader reader, IDirectory directory)
         : base(cache, reader)
      {
         _directory = directory;
      }

      #region ISecurityPrincipalClass Members

      //****************************************************************************************************
      /// <summary>
      /// Gets the security identifier (SID).
      /// </summary>
      //****************************************************************************************************
      public SecurityIdentifier Sid
      {
         get
         {
            // The "as" cast turns an absent or non-binary value into null, so Sid returns null
            // instead of throwing.
            byte[] sid = Cache.GetAttributeValue("objectSid") as byte[];
            // The binary form is read from offset 0 of the stored array.
            return sid == null ? null : new SecurityIdentifier(sid, 0);
         }
      }

      //****************************************************************************************************
      /// <summary>
      /// Gets or sets Security Accounts Manager Name (SAM).
      /// </summary>
      //****************************************************************************************************
      public string LogonName
      {
         get
         {
            // Null when the attribute is absent or not a string.
            return Cache.GetAttributeValue("sAMAccountName") as string;
         }
         set
         {
            Cache.SetAttributeValue("sAMAccountName", value);
         }
      }

      //****************************************************************************************************
      /// <summary>
      /// Gets the NT name of the object.
      /// </summary>
      //****************************************************************************************************
      public string NTAccountName
      {
         get
         {
            // Each read goes through name translation again, with no caching here. Sid may be
            // null, and that null is passed on unchanged.
            return _directory.NameTranslate.TranslateSid(Sid).NTAccountName;
         }
      }

      #endregion
   }
}
