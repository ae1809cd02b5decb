namespace SybeTixServer.Workflow
{
   using System;
   using System.IO;
   using System.Text;
   using System.Xml;
   using System.Xml.Serialization;

   // The review part of the current self-service information; SelfServiceCurrentInfo builds in SybeTixServer.
   public class ReviewCurrentInfo
   {
      [XmlAttribute("groupCount")]
      public int GroupCount = 0;

      [XmlAttribute("startDate")]
      public DateTime StartDate;

      [XmlAttribute("endDate")]
      public DateTime EndDate;
   }
}
