/*
 * Wraps a collection of per-class filters and converts it to and from an XML object or string. In
 * the XML, a null Classes array means "all classes", and any array, even an empty one, is an
 * explicit list.
 */
namespace SybeTixServer.Workflow
{
   using SybeTixServer.XmlObjects;

   public class ChangeHistoryLogFilter
   {
      public ChangeHistoryLogClassFilterCollection Classes
      {
         get { return _classes; }
      }

      public XmlChangeHistoryLogFilter ToXmlObject()
      {
         var xmlFilter = new XmlChangeHistoryLogFilter();
         if (!_classes.AllClasses)
         {
            // When not in all-classes mode, the array is created even for zero filters, so an
            // empty list round-trips as "no classes" rather than "all classes".
            xmlFilter.Classes = new XmlChangeHistoryLogClassFilter[_classes.Count];
            for (int i = 0; i < xmlFilter.Classes.Length; ++i)
            {
               xmlFilter.Classes[i] = _classes[i].ToXmlObject();
            }
         }
         return xmlFilter;
      }

      public static ChangeHistoryLogFilter FromXmlObject(XmlChangeHistoryLogFilter xmlObject)
      {
         var filter = new ChangeHistoryLogFilter();

         if (xmlObject.Classes == null)
         {
            filter.Classes.AllClasses = true;
         }
         else
         {
            // An empty array gives an explicit list with no classes. A duplicate class name in the
            // array makes Add throw ArgumentException.
            filter.Classes.AllClasses = false;
            foreach (XmlChangeHistoryLogClassFilter xmlClassFilter in xmlObject.Classes)
            {
               filter.Classes.Add(ChangeHistoryLogClassFilter.FromXmlObject(xmlClassFilter));
            }
         }
         return filter;
      }

      public string ToXml()
      {
         return SybeTixServer.Requests.Request.XmlSerializer.Serialize(ToXmlObject());
      }

      public static ChangeHistoryLogFilter FromXml(string xml)
      {
         return FromXmlObject((XmlChangeHistoryLogFilter)SybeTixServer.Requests.Request.XmlSerializer.Deserialize(typeof(XmlChangeHistoryLogFilter), xml));
      }

      readonly ChangeHistoryLogClassFilterCollection _classes = new ChangeHistoryLogClassFilterCollection();
   }
}
