/*
 * Reads root DSE values for an ARS server through the base class's cache. It overrides the current
 * time, the highest committed USN and the DNS host name so that they come from ARS-specific
 * attributes or types.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Classes
{
   public class ArsRootDSEClass : RootDSEClass
   {
      public ArsRootDSEClass(IObjectCache cache)
         : base(cache)
      {
      }


      public override System.DateTime CurrentTime
      {
         get
         {
            var edbTime = (System.DateTime) Cache.GetAttributeValue("currentTime");
            return edbTime.ToLocalTime();
         }
      }


      public override long HighestCommitedUSN
      {
         // The value is unboxed straight to long, where the base class parses a string.
         get { return (long) Cache.GetAttributeValue("edsvaHighestCommittedUsn"); }
      }


      public override string DnsHostName
      {
         get { return (string) Cache.GetAttributeValue("edsvaServiceFullDns"); }
      }
   }
}
