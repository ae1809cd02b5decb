/*
 * Wraps an existing AttestationReview so that its Name, Description and Agreement are read back
 * through MailMessageTemplate.Encode. The constructor copies the fields of the given review one by
 * one. The three overriding properties keep the raw text as it was set and apply the encoding only
 * when the value is read.
 */
using System;

namespace SybeTixServer.Common.Services.Configuration {
	[Obsolete]
	public class AttestationReviewContext: AttestationReview {
		/// <summary>
		/// Most fields are assigned directly from the source review. Notifications are added one at
		/// a time to this object's own collection. Attestors gets a new AttestationReviewers built
		/// from the source's flags.
		/// </summary>
		public AttestationReviewContext (AttestationReview review) {
			// With a null review, every inherited member keeps the value the base constructor gave
			// it.
			if (review == null)
				return;
			Name = review.Name;
			ConfigurationGuid = review.ConfigurationGuid;
			Description = review.Description;
			Conditions = review.Conditions;
			MailConfiguration = review.MailConfiguration;
			Supervisors = review.Supervisors;
			WebInterfaceUrl = review.WebInterfaceUrl;
			Agreement = review.Agreement;
			OriginatorGuid = review.OriginatorGuid;
			IsAutomaticDeprovisioningEnabled = review.IsAutomaticDeprovisioningEnabled;
			StartDate = review.StartDate;
			EndDate = review.EndDate;
			foreach (NotificationConfiguration notification in review.Notifications) {
				Notifications.Add (notification);
			}
			UseCase = review.UseCase;
			Version = review.Version;
			Target = review.Target;
			// The new instance means later flag changes on this context leave the source review's
			// Attestors untouched.
			Attestors = new AttestationReviewers (review.Attestors);
			GroupScope = review.GroupScope;
			Remediation = review.Remediation;
			UICustomization = review.UICustomization;
		}

		/// <summary>
		/// A set stores the text unchanged in the base property, so only reads through this type
		/// come back encoded.
		/// </summary>
		public string Name {
			get { return MailMessageTemplate.Encode (base.Name); }
			set { base.Name = value; }
		}

		public string Description {
			get { return MailMessageTemplate.Encode (base.Description); }
			set { base.Description = value; }
		}

		public string Agreement {
			get { return MailMessageTemplate.Encode (base.Agreement); }
			set { base.Agreement = value; }
		}
	}

	[Obsolete]
	public class AttestationReviewControlActionType {
		public const string Start = "Start";
		public const string Extend = "Extend";
		public const string Stop = "Stop";
	}
}
