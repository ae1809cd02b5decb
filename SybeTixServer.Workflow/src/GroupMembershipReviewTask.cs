/*
 * A group membership review task and its conversion to and from the XML object form. FromXmlObject
 * parses GUID strings and UTC time strings and appends the reported target, reviewers and members;
 * ToXmlObject writes the same fields back as strings and arrays. Clone goes through the protected
 * copy constructor, which lets the base copy the shared task fields and gives the copy its own
 * operation fragment.
 */
namespace SybeTixServer.Workflow
{
   using System;
   using System.Collections.Generic;
   using System.Collections.ObjectModel;
   using System.Globalization;
   using System.Security.Principal;
   using System.Text.RegularExpressions;
   using System.Xml;

   using SybeTixServer.Common.Services;
   using SybeTixServer.XmlObjects;

   // The review task of this older generation; Task and ScheduledLinkTask build in SybeTixServer.
   /// <summary>
   /// Membership review task, converted to and from XmlGroupMembershipReviewTask.
   /// </summary>
   public class GroupMembershipReviewTask : Task
   {
      public override string Type { get { return "GroupMembershipReviewTask"; } }

      public Guid AttestationReviewGuid
      {
         get { return this._attestationReviewGuid; }
         set { this._attestationReviewGuid = value; }
      }

      public ObjectInformationForReport TargetObject
      {
         get { return _targetObject; }
         set { _targetObject = value; }
      }

      public ObjectInformationForReportList Reviewers
      {
         get { return _reviewers; }
      }

      public ObjectInformationForReportList ReviewedMembership
      {
         get { return _reviewedMembership; }
      }

      public OperationFragment OperationFragment
      {
         get { return this._operationFragment; }
         set { this._operationFragment = value; }
      }

      public static GroupMembershipReviewTask FromXmlObject(XmlGroupMembershipReviewTask o)
      {
         GroupMembershipReviewTask task = new GroupMembershipReviewTask();
         // Each optional string is parsed only when present, and a null leaves the field at its
         // default. new Guid throws FormatException on text that is not a GUID.
         if (o.Guid != null)
            task.Guid = new Guid(o.Guid);
         if (o.OperationGuid != null)
            task.OperationGuid = new Guid(o.OperationGuid);
         task.ID = o.ID;
         task.Status = o.Status;
         // With the Utc mode, XmlConvert returns the time as a UTC DateTime.
         if (o.CreationTime != null)
            task.CreationTime = XmlConvert.ToDateTime(o.CreationTime, XmlDateTimeSerializationMode.Utc);
         if (o.ModificationTime != null)
            task.ModificationTime = XmlConvert.ToDateTime(o.ModificationTime, XmlDateTimeSerializationMode.Utc);
         if (o.CompletionTime != null)
            task.CompletionTime = XmlConvert.ToDateTime(o.CompletionTime, XmlDateTimeSerializationMode.Utc);
         task.CompletedBy = o.CompletedBy;
         task.CompletionReason = o.CompletionReason;
         if (o.AttestationReviewGuid != null)
            task.AttestationReviewGuid = new Guid(o.AttestationReviewGuid);
         if (o.OperationFragment != null)
         {
            task._operationFragment = OperationFragment.FromXmlObject(o.OperationFragment);
         }
         if (o.TargetObject != null)
         {
            // The target object is taken as is, not converted or copied.
            task._targetObject = o.TargetObject;
         }
         if (o.Reviewers != null)
         {
            // Entries are appended to the lists the new task already holds, so a null array leaves
            // them empty. The XML Members array feeds ReviewedMembership.
            foreach (var or in o.Reviewers)
            {
               task._reviewers.Add(or);
            }
         }
         if (o.Members != null)
         {
            foreach (var or in o.Members)
            {
               task._reviewedMembership.Add(or);
            }
         }
         if (o.NotificationStatus != null)
         {
            foreach (XmlTaskNotificationStatusRecord ns in o.NotificationStatus)
            {
               // Records are added to the NotificationStatus collection inherited from the base
               // task.
               task.NotificationStatus.Add(TaskNotificationStatusRecord.FromXmlObject(ns));
            }
         }

         return task;
      }

      public override object ToXmlObject()
      {
         var xmlTask = new XmlGroupMembershipReviewTask();
         // Both GUIDs and the attestation review GUID are always written, whether or not they were
         // set.
         xmlTask.Guid = this.Guid.ToString();
         xmlTask.OperationGuid = this.OperationGuid.ToString();
         xmlTask.ID = this.ID;
         xmlTask.Status = this.Status;
         xmlTask.AttestationReviewGuid = this.AttestationReviewGuid.ToString();
         xmlTask.CreationTime = XmlConvert.ToString(this.CreationTime, XmlDateTimeSerializationMode.Utc);
         xmlTask.ModificationTime = XmlConvert.ToString(this.ModificationTime, XmlDateTimeSerializationMode.Utc);
         // CompletionTime is nullable and is written only when it has a value; the two other times
         // are always written.
         if (this.CompletionTime != null)
            xmlTask.CompletionTime = XmlConvert.ToString(this.CompletionTime.Value, XmlDateTimeSerializationMode.Utc);
         xmlTask.CompletedBy = this.CompletedBy;
         xmlTask.CompletionReason = this.CompletionReason;
         if (this._operationFragment != null)
         {
            xmlTask.OperationFragment = this._operationFragment.ToXmlObject();
         }
         xmlTask.TargetObject = this._targetObject;
         // Arrays are sized to the list counts, so empty lists give empty arrays, not null.
         xmlTask.Reviewers = new ObjectInformationForReport[this._reviewers.Count];
         this._reviewers.CopyTo(xmlTask.Reviewers, 0);
         xmlTask.Members = new ObjectInformationForReport[this._reviewedMembership.Count];
         this._reviewedMembership.CopyTo(xmlTask.Members, 0);
         // NotificationStatus, unlike Reviewers and Members, stays null in the XML object when
         // there are no records.
         if (this.NotificationStatus.Count > 0)
         {
            xmlTask.NotificationStatus = new XmlTaskNotificationStatusRecord[this.NotificationStatus.Count];
            int i = 0;
            foreach (TaskNotificationStatusRecord record in this.NotificationStatus)
            {
               xmlTask.NotificationStatus[i++] = record.ToXmlObject();
            }
         }
         return xmlTask;
      }

      public override Task Clone()
      {
         return new GroupMembershipReviewTask(this);
      }

      public GroupMembershipReviewTask()
      {
      }

      /// <summary>
      /// The base constructor copies the task fields common to all tasks.
      /// </summary>
      protected GroupMembershipReviewTask(GroupMembershipReviewTask source)
         : base(source)
      {
         this._attestationReviewGuid = source.AttestationReviewGuid;
         this._targetObject = source.TargetObject;
         this._reviewers = source.Reviewers;
         this._reviewedMembership = source.ReviewedMembership;
         if (source._operationFragment != null)
         {
            // The fragment is cloned, so changing the copy's fragment leaves the source's fragment
            // as it was.
            this._operationFragment = source._operationFragment.Clone();
         }
      }

      /// <summary>
      /// The task starts with no fragment and a fresh target object. Reviewers and
      /// ReviewedMembership have no setters, so callers change them through the list objects.
      /// </summary>
      Guid _attestationReviewGuid = Guid.Empty;
      OperationFragment _operationFragment = null;
      ObjectInformationForReport _targetObject = new ObjectInformationForReport();
      readonly ObjectInformationForReportList _reviewers = new ObjectInformationForReportList();
      readonly ObjectInformationForReportList _reviewedMembership = new ObjectInformationForReportList();
   }
}
