/*
 * Describes one operation in a report: its identity, parent, status, initiator, target and links,
 * the request fragment, and the attribute values from before the change. ToXmlObject and
 * FromXmlObject convert it to and from XmlReportOperationFragment, mirroring each other field by
 * field. In both directions the links are copied into a new array, the request is wrapped in or
 * unwrapped from an XmlOperationRequest, and previous attributes go through
 * RequestSerializationHelpers.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using SybeTixServer.Requests;
using SybeTixServer.XmlObjects;


namespace SybeTixServer.Common.Services
{
    public class ReportOperationFragment
    {
        /// <summary>
        /// Created once and exposed without a setter, so FromXmlObject fills this instance in place
        /// rather than assigning a new collection.
        /// </summary>
        private readonly ArsAttributeCollection _previousAttributes = new SimpleArsAttributeCollection();
        
        public string ID { get; set;}
        public Guid Guid { get; set; }
        public string ParentID { get; set; }
        public string ParentType { get; set; }
        public string Type { get; set; }
        public string Status { get; set; }
        public DateTime LastModified { get; set; }

        #region details fields
        public InitiatorInformation Initiator { get; set; }

        public bool Saved { get; set; }

        // Details about record
        public ObjectInformation Target { get; set; }
        public LinkInformation[] TargetLinks { get; set; }
        public ArsAttributeCollection PreviousAttributes { get { return _previousAttributes; } } 
        public Requests.Request RequestFragment { get;set;}
        #endregion

        #region Serialization
        
        /// <summary>
        /// Converts report operation fragment into serializable structure
        /// </summary>
        /// <returns></returns>
        public XmlReportOperationFragment ToXmlObject()
        {
            XmlReportOperationFragment xmlObject = new XmlReportOperationFragment();

            xmlObject.Id = ID;
            // The Guid is written as text and parsed back in FromXmlObject.
            xmlObject.Guid = Guid.ToString();
            xmlObject.ParentId = ParentID;
            xmlObject.ParentType = ParentType;
            xmlObject.Type = Type;
            xmlObject.Status = Status;
            xmlObject.LastModified = LastModified;

            xmlObject.Saved = Saved;
            xmlObject.Initiator = Initiator;
            xmlObject.Target = Target;

            // A new array is made, so later changes to either array do not affect the other.
            if(TargetLinks != null)
            {
                xmlObject.TargetLinks = new LinkInformation[TargetLinks.Length];
                TargetLinks.CopyTo(xmlObject.TargetLinks, 0);
            }

            if( RequestFragment != null)
            {
                xmlObject.RequestFragment = new XmlOperationRequest();
                xmlObject.RequestFragment.Request = RequestFragment.ToXmlObject();
            }

            // An empty collection leaves PreviousAttributes unset on the XML object.
            if (PreviousAttributes.Count > 0)
            {
                xmlObject.PreviousAttributes = RequestSerializationHelpers.ConvertArsAttributeCollectionToXmlObjectArray(PreviousAttributes);
            }

            return xmlObject;
        }

        /// <summary>
        /// Creates a report operation fragment from its serializable structure
        /// </summary>
        /// <returns></returns>
        public static ReportOperationFragment FromXmlObject(XmlReportOperationFragment xmlObject)
        {
            ReportOperationFragment result = new ReportOperationFragment();

            result.ID= xmlObject.Id;
            result.ParentID= xmlObject.ParentId;
            // An empty, missing or unparsable Guid string leaves Guid at its default. The parse
            // failure is swallowed so the rest of the fragment still loads.
            if (!string.IsNullOrEmpty(xmlObject.Guid))
                try 
                {
                    result.Guid = new Guid(xmlObject.Guid);
                }
                catch (Exception)
                {
                }
    
            result.ParentType= xmlObject.ParentType;
            result.Type= xmlObject.Type;
            result.Status= xmlObject.Status;
            result.LastModified= xmlObject.LastModified;

            result.Saved = xmlObject.Saved;
            result.Initiator = xmlObject.Initiator;
            result.Target = xmlObject.Target;
            if(xmlObject.TargetLinks != null)
            {
                result.TargetLinks = new LinkInformation[xmlObject.TargetLinks.Length];
                xmlObject.TargetLinks.CopyTo(result.TargetLinks, 0);
            }

            // Both the wrapper and its inner request must be present; otherwise RequestFragment
            // stays null.
            if (xmlObject.RequestFragment != null &&
                xmlObject.RequestFragment.Request != null)
            {
                result.RequestFragment = Requests.Request.FromXmlObject(xmlObject.RequestFragment.Request);
            }

            // Called without a null check on xmlObject.PreviousAttributes, which ToXmlObject
            // leaves unset for an empty collection; any converted values are added into the
            // fragment's existing collection.
            RequestSerializationHelpers.ConvertXmlObjectArrayToArsAttributeCollection(xmlObject.PreviousAttributes, result.PreviousAttributes);

            return result;
        }
        #endregion

    }
}
