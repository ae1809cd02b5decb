/*
 * Serializes a request count and an array of review entries to and from XML through one static
 * XmlSerializer shared by all instances. The string forms are built on the XmlWriter and XmlReader
 * overloads.
 */
namespace SybeTixServer.Workflow
{
   using System;
   using System.IO;
   using System.Text;
   using System.Xml;
   using System.Xml.Serialization;

   public class SelfServiceCurrentInfo
   {
      /// <summary>
      /// Written as the requestCount attribute of the root element.
      /// </summary>
      [XmlAttribute("requestCount")]
      public int RequestCount = 0;

      [XmlArray("Reviews"), XmlArrayItem("Review")]
      public ReviewCurrentInfo[] Reviews = null;

      public string ToXml()
      {
         StringBuilder sb = new StringBuilder();
         var settings = new XmlWriterSettings();
         settings.Indent = true;
         settings.OmitXmlDeclaration = true;
         // The writer must be disposed before sb is read, since disposing flushes the buffered
         // output into the builder.
         using (var writer = XmlWriter.Create(sb, settings))
         {
            this.ToXml(writer);
         }
         return sb.ToString();
      }

      public void ToXml(XmlWriter destination)
      {
         _serializer.Serialize(destination, this);
      }

      public static SelfServiceCurrentInfo FromXml(XmlReader source)
      {
         return (SelfServiceCurrentInfo)_serializer.Deserialize(source);
      }

      public static SelfServiceCurrentInfo FromXml(string xml)
      {
         // Both readers are disposed whether parsing returns or throws.
         using (StringReader stringReader = new StringReader(xml))
         using (XmlReader xmlReader = XmlReader.Create(stringReader))
         {
            return FromXml(xmlReader);
         }
      }

      static XmlSerializer _serializer = new XmlSerializer(typeof(SelfServiceCurrentInfo));
   }

}
