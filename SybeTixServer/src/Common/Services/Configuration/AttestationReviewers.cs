/*
 * Flags that choose which kinds of reviewers take part in an attestation, serialized as XML
 * attributes. Manager and ManagedBy start as true, while SecondaryOwners and Self start as false.
 * Instances are copied through Init and compared flag by flag through the static Equals.
 */
using System;
using System.Xml;
using System.Xml.Serialization;

namespace SybeTixServer.Common.Services.Configuration {
	[Obsolete]
	public class AttestationReviewers {
		[XmlAttribute (AttributeName = "secondaryOwners")]
		public bool SecondaryOwners;

		[XmlAttribute (AttributeName = "self")]
		public bool Self;

		/// <summary>
		/// When an XML attribute is absent, XmlSerializer leaves the field at this default of true.
		/// </summary>
		[XmlAttribute("manager")]
		public bool Manager = true;

		[XmlAttribute ("managedBy")]
		public bool ManagedBy = true;

		public AttestationReviewers ()
		{ }

		public AttestationReviewers (AttestationReviewers reviewers)
		{
			Init (reviewers);
		}

		public void Init (AttestationReviewers source)
		{
			// A null source leaves all four flags at their defaults: Manager and ManagedBy true,
			// the other two false.
			if (source == null)
				return;

			Manager = source.Manager;
			ManagedBy = source.ManagedBy;
			SecondaryOwners = source.SecondaryOwners;
			Self = source.Self;
		}

		/// <summary>
		/// Both arguments must be non-null because their fields are read directly. This static
		/// overload has nothing to do with instance equality.
		/// </summary>
		public static bool Equals (AttestationReviewers first, AttestationReviewers second)
		{
			return (first.Manager == second.Manager &&
				first.ManagedBy == second.ManagedBy &&
				first.SecondaryOwners== second.SecondaryOwners &&
				first.Self == second.Self);
		}
	}
}
