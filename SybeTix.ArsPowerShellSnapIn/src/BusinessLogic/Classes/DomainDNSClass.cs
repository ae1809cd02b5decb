using System;
using SybeTix.ArsPowerShellSnapIn.DirectoryAccess;
using SybeTix.ArsPowerShellSnapIn.DirectoryAccess.PropertyConversion;
using SybeTix.ArsPowerShellSnapIn.Utility;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Classes
{
   //****************************************************************************************************
   /// <summary>
   /// Implementation of domainDNS class.
   /// </summary>
   //****************************************************************************************************
   public class DomainDNSClass : SecurityPrincipalClass, IDomainDNSClass
   {
      //****************************************************************************************************
      /// <summary>
      /// Initializes a new instance of <see cref="DomainDNSClass"/> with the specified cache, multi
      /// value attribute reader and directory.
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
      public DomainDNSClass(IObjectCache cache, IMultiValueAttributeReader reader, IDirectory directory)
         : base(cache, reader, directory)
      {
      }

      #region IDomainDNSClass Members

      //****************************************************************************************************
      /// <summary>
      /// Gets the domain name system (DNS) host name of the domain object.
      /// </summary>
      //****************************************************************************************************
      public string DnsName
      {
         get
         {
            // The canonical name of a domain root ends in a slash, for example "example.com/",
            // which becomes "example.com". TrimEnd strips every trailing slash, not just one.
            string dnsName = Cache.Path.DN.CanonicalName;
            return dnsName.TrimEnd('/');
         }
      }

      /// <summary>
      /// Gets the minimum password age.
      /// </summary>
      public TimeSpan? MinimumPasswordAge
      {
         get
         {
            // These intervals are stored as negative counts of 100-ns ticks. An absent attribute
            // throws NullReferenceException on the cast.
            long temp = (long)Cache.GetAttributeValue("minPwdAge");
            // Zero is reported as null, not as TimeSpan.Zero.
            if (temp == 0)
            {
               return null;
            }
            else
            {
               // Convert 100-nanosecond intervals into TimeSpan and
               // return the value as a positive one.
               return TimeSpan.FromTicks(-temp);
            }
         }
      }

      /// <summary>
      /// Gets the maximum password age.
      /// </summary>
      public TimeSpan? MaximumPasswordAge
      {
         get
         {
            // long.MinValue (passwords never expire) would overflow when negated, so it gives
            // null like zero.
            long temp = (long)Cache.GetAttributeValue("maxPwdAge");
            if (temp == 0 || temp == long.MinValue)
            {
               return null;
            }
            else
            {
               // Convert 100-nanosecond intervals into TimeSpan and
               // return the value as a positive one.
               return TimeSpan.FromTicks(-temp);
            }
         }
      }

      /// <summary>
      /// Gets the account lockout duration.
      /// </summary>
      public TimeSpan? LockoutDuration
      {
         get
         {
            // Same encoding as the password ages: negative ticks, and zero or long.MinValue
            // (until an administrator unlocks) maps to null.
            long temp = (long)Cache.GetAttributeValue("lockoutDuration");
            if (temp == 0 || temp == long.MinValue)
            {
               return null;
            }
            else
            {
               // Convert 100-nanosecond intervals into TimeSpan and
               // return the value as a positive one.
               return TimeSpan.FromTicks(-temp);
            }
         }
      }

      /// <summary>
      /// Gets the time after which the lockout counter is reset.
      /// </summary>
      public TimeSpan? ResetLockoutCounterAfter
      {
         get
         {
            // Same encoding as the password ages: negative ticks, and zero maps to null.
            long temp = (long)Cache.GetAttributeValue("lockOutObservationWindow");
            if (temp == 0)
            {
               return null;
            }
            else
            {
               // Convert 100-nanosecond intervals into TimeSpan and
               // return the value as a positive one.
               return TimeSpan.FromTicks(-temp);
            }
         }
      }

      #endregion
   }
}
