/*
 * Exposes the four numeric parts of a version information object, each read on demand from the
 * object cache handed to the base constructor. The properties are read-only and independent, so no
 * call order is needed. Nothing is stored in fields, so each get returns whatever the cache holds
 * at that moment.
 */
using System;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Classes
{
   //----------------------------------------------------------------------------------------------------
   /// <summary>
   /// Represents a version information object.
   /// </summary>
   //----------------------------------------------------------------------------------------------------
   public class EdsVersionInfoClass : EdsTopClass, IEdsVersionInfoClass
   {
      //----------------------------------------------------------------------------------------------------
      /// <summary>
      /// Initializes a new instance of <see cref="EdsVersionInfoClass"/>.
      /// </summary>
      //----------------------------------------------------------------------------------------------------
      public EdsVersionInfoClass(IObjectCache cache, IMultiValueAttributeReader reader)
         : base(cache, reader)
      {
      }

      //----------------------------------------------------------------------------------------------------
      /// <summary>
      /// Gets the major version number.
      /// </summary>
      //----------------------------------------------------------------------------------------------------
      public int EdsvaMajorVersion
      {
         get
         {
            // The attribute must be present and hold a boxed Int32. If the cache returns null, the
            // unboxing cast throws NullReferenceException.
            return (Int32)Cache.GetAttributeValue("edsvaMajorVersion");
         }
      }

      //----------------------------------------------------------------------------------------------------
      /// <summary>
      /// Gets the minor version number.
      /// </summary>
      //----------------------------------------------------------------------------------------------------
      public int EdsvaMinorVersion
      {
         get
         {
            // Unboxing needs the exact type: a boxed long or short here throws
            // InvalidCastException even when the number would fit in an int.
            return (Int32)Cache.GetAttributeValue("edsvaMinorVersion");
         }
      }

      //----------------------------------------------------------------------------------------------------
      /// <summary>
      /// Gets the maintenance release number.
      /// </summary>
      //----------------------------------------------------------------------------------------------------
      public int EdsvaMaintenanceRelease
      {
         get
         {
            // No range check is applied, so a negative or zero stored value is returned unchanged.
            return (Int32)Cache.GetAttributeValue("edsvaMaintenanceRelease");
         }
      }
      //----------------------------------------------------------------------------------------------------
      /// <summary>
      /// Gets the build number.
      /// </summary>
      //----------------------------------------------------------------------------------------------------
      public int EdsvaBuildNumber
      {
         get
         {
            // Like the other three getters, this one queries the cache on every access, so reading
            // all four parts costs four separate lookups.
            return (Int32)Cache.GetAttributeValue("edsvaBuildNumber");
         }
      }
   }
}
