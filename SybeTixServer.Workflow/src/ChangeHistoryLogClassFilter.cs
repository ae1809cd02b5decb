/*
 * Holds a change history log filter for one class name with an optional set of attribute names,
 * and converts it to and from its XML object form. The collection type keys these filters by class
 * name. It also tracks an "all classes" mode, which it keeps apart from holding any entries.
 */
namespace SybeTixServer.Workflow
{
   using System;
   using System.Collections.Generic;
   using System.Collections.ObjectModel;

   using SybeTixServer.XmlObjects;

   public class ChangeHistoryLogClassFilter
   {
      public ChangeHistoryLogClassFilter(string className)
      {
         _className = className;
      }

      public string ClassName
      {
         get { return _className; }
      }

      public ArsAttributeNameCollection Attributes
      {
         get { return _attributes; }
      }

      public XmlChangeHistoryLogClassFilter ToXmlObject()
      {
         var xmlFilter = new XmlChangeHistoryLogClassFilter();
         xmlFilter.Name = _className;
         // An empty attribute set leaves Attributes null in the XML object, and FromXmlObject
         // reads that back as an empty set.
         if (_attributes.Count > 0)
         {
            string[] temp = new string[_attributes.Count];
            _attributes.CopyTo(temp, 0);

            xmlFilter.Attributes = new XmlArsAttributeName[temp.Length];
            for (int i = 0; i < temp.Length; ++i)
            {
               xmlFilter.Attributes[i] = new XmlArsAttributeName();
               xmlFilter.Attributes[i].Name = temp[i];
            }
         }
         return xmlFilter;
      }

      public static ChangeHistoryLogClassFilter FromXmlObject(XmlChangeHistoryLogClassFilter xmlObject)
      {
         var filter = new ChangeHistoryLogClassFilter(xmlObject.Name);

         if (xmlObject.Attributes != null)
         {
            foreach (XmlArsAttributeName xmlAttrName in xmlObject.Attributes)
            {
               filter._attributes.Add(xmlAttrName.Name);
            }
         }

         return filter;
      }

      readonly string _className;
      readonly ArsAttributeNameCollection _attributes = new SimpleArsAttributeNameCollection();
   }

   public class ChangeHistoryLogClassFilterCollection
      : KeyedCollection<string, ChangeHistoryLogClassFilter>
   {
      /// <summary>
      /// The class name is the key, so adding two filters with the same ClassName makes
      /// KeyedCollection throw ArgumentException.
      /// </summary>
      protected override string GetKeyForItem(ChangeHistoryLogClassFilter item)
      {
         return item.ClassName;
      }

      protected override void InsertItem(int index, ChangeHistoryLogClassFilter item)
      {
         // Adding any filter leaves "all classes" mode, so after an add AllClasses is false.
         this._allClasses = false;
         base.InsertItem(index, item);
      }

      public bool AllClasses
      {
         get { return this._allClasses; }
         set
         {
            this._allClasses = value;
            // Turning the mode on drops every filter, while turning it off keeps the current
            // entries.
            if (value)
            {
               Clear();
            }
         }
      }

      bool _allClasses;
   }
}
