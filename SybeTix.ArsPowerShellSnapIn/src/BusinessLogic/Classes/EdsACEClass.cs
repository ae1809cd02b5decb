using System;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services;
using SybeTix.ArsPowerShellSnapIn.DirectoryAccess.AttributeProtection;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Classes
{
   //----------------------------------------------------------------------------------------------------
   /// <summary>
   /// Represents an access control entry object.
   /// </summary>
   //----------------------------------------------------------------------------------------------------
   public class EdsACEClass : EdsTopClass, IEdsACEClass
   {
      //----------------------------------------------------------------------------------------------------
      /// <summary>
      /// Initializes a new instance of <see cref="EdsACEClass"/>.
      /// </summary>
      //----------------------------------------------------------------------------------------------------
      public EdsACEClass(IObjectCache cache, IMultiValueAttributeReader reader)
         : base(cache, reader)
      {
      }

      //----------------------------------------------------------------------------------------------------
      /// <summary>
      /// Gets or sets a value indicating whether the entry is synchronized with Active Directory.
      /// </summary>
      //----------------------------------------------------------------------------------------------------
      public bool IsSynchronizedWithAD
      {
         get
         {
            // The flag is stored as an integer; an absent value reads as false.
            object value = Cache.GetAttributeValue("edsaIsSynchronizedWithAD");
            if (value == null)
            {
               return false;
            }
            // Only exactly 1 counts as true; 0 or any other number reads as false. A value that is
            // not a boxed Int32 throws on the cast.
            if ((Int32)value != 1)
            {
               return false;
            }
            return true;
         }
         set
         {
            // Writes 1 or 0, the same encoding the getter tests for.
            Cache.SetAttributeValue("edsaIsSynchronizedWithAD", value ? 1 : 0);
         }
      }

      //----------------------------------------------------------------------------------------------------
      /// <summary>
      /// Gets the DN of the access template associated with this EdsAce object.
      /// </summary>
      //----------------------------------------------------------------------------------------------------
      public string AccessTemplateDN
      {
         get
         {
            // Null when absent; a non-string value throws InvalidCastException.
            return (string)Cache.GetAttributeValue("edsvaAccessTemplateDN");
         }
      }

      //----------------------------------------------------------------------------------------------------
      /// <summary>
      /// Gets or sets the GUID of the access template associated with this EdsAce object.
      /// </summary>
      //----------------------------------------------------------------------------------------------------
      public Guid AccessTemplateGUID
      {
         get
         {
            // An absent attribute passes null to the Guid constructor, which throws; an array of
            // any length but 16 bytes also throws.
            byte[] value = (byte[])Cache.GetAttributeValue("edsaAccessTemplateGUID");
            return new Guid(value);
         }
         set
         {
            // ToByteArray gives the 16 bytes in the order the Guid(byte[]) constructor reads back,
            // so the setter and getter round-trip.
            Cache.SetAttributeValue("edsaAccessTemplateGUID", value.ToByteArray());
         }
      }

      //----------------------------------------------------------------------------------------------------
      /// <summary>
      /// Gets the DN of a securable object the access is associated with.
      /// </summary>
      //----------------------------------------------------------------------------------------------------
      public string SecurableObjectDN
      {
         get
         {
            return (string)Cache.GetAttributeValue("edsvaSecObjectDN");
         }
      }

      //----------------------------------------------------------------------------------------------------
      /// <summary>
      /// Gets or sets the GUID of a securable object the access is associated with.
      /// </summary>
      //----------------------------------------------------------------------------------------------------
      public Guid SecurableObjectGuid
      {
         get
         {
            // Same rules as AccessTemplateGUID: null or a length other than 16 bytes throws.
            byte[] value = (byte[])Cache.GetAttributeValue("edsaSecObjectGUID");
            return new Guid(value);
         }
         set
         {
            Cache.SetAttributeValue("edsaSecObjectGUID", value.ToByteArray());
         }
      }

      //----------------------------------------------------------------------------------------------------
      /// <summary>
      /// Gets or sets the security identifier of the trustee.
      /// </summary>
      //----------------------------------------------------------------------------------------------------
      public System.Security.Principal.SecurityIdentifier TrusteeSID
      {
         get
         {
            byte[] value = (byte[])Cache.GetAttributeValue("edsaTrusteeSID");
            // The binary SID is parsed from offset 0; an absent attribute gives a null array, and
            // the constructor throws.
            return new System.Security.Principal.SecurityIdentifier(value, 0);
         }
         set
         {
            // The buffer is sized exactly to BinaryLength and filled from offset 0, so it holds
            // the whole SID and nothing more.
            byte[] value1 = new byte[value.BinaryLength];
            value.GetBinaryForm(value1, 0);
            Cache.SetAttributeValue("edsaTrusteeSID", value1);
         }
      }

   }

}
