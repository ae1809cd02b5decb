/*
 * Represents one scheduled control step (Start, Extend or Stop) for an attestation target and
 * converts it to and from XML with one shared XmlSerializer. Duration is written as an XML
 * duration string through DurationString, and DN is not serialized. IsValid checks the target and
 * type. ControlActionComparer orders actions by Date so that a list can be sorted chronologically.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using System.Text;
using System.IO;

namespace SybeTixServer.Common.Services.Configuration {
	[Obsolete]
	public class AttestationReviewControlAction {
		private Guid _targetGuid;
		private bool _isAttestationGuid;
		private string _type;
		private TimeSpan _duration;
		private DateTime _date;
		private string _dn;

		/// <summary>
		/// A single serializer instance is created once for the type and reused by every ToXml and
		/// FromXml call.
		/// </summary>
		private static XmlSerializer _serializer =
			new XmlSerializer (typeof (AttestationReviewControlAction));

		/// <summary>
		/// Sorting a list with this comparer puts actions with earlier Date values first.
		/// DateTime.Compare looks only at ticks, so the Kind of each date is ignored.
		/// </summary>
		private static readonly IComparer<AttestationReviewControlAction> _controlActionComparer =
			new _ControlActionComparer ();

		public static IComparer<AttestationReviewControlAction> ControlActionComparer {
			get { return _controlActionComparer; }
		}

		/// <summary>
		/// Marked XmlIgnore, so DN is lost on a round trip through ToXml and FromXml.
		/// </summary>
		[XmlIgnore]
		public string DN {
			get { return _dn; }
			set { _dn = value; }
		}

		[XmlAttribute ("targetGuid")]
		public Guid TargetGuid {
			get { return _targetGuid; }
			set { _targetGuid = value; }
		}

		[XmlAttribute ("isAttestationGuid")]
		public bool IsAttestationGuid {
			get { return _isAttestationGuid; }
			set { _isAttestationGuid = value; }
		}

		[XmlAttribute ("type")]
		public string Type {
			get { return _type; }
			set { _type = value; }
		}

		/// <summary>
		/// Not serialized directly; the same field is written and read through DurationString.
		/// </summary>
		[XmlIgnore]
		public TimeSpan Duration {
			get { return _duration; }
			set {
				ExceptionHelpers.ThrowIfNull (value);
				_duration = value;
			}
		}

		/// <summary>
		/// XmlConvert uses the xs:duration form. For example, a one-day duration is written as
		/// "P1D", and parsing "P1D" back gives 24 hours. Text that is not a valid duration makes
		/// the setter throw.
		/// </summary>
		[XmlAttribute ("duration")]
		public string DurationString {
			get { return XmlConvert.ToString (_duration); }
			set {
				ExceptionHelpers.ThrowIfNull (value);
				_duration = XmlConvert.ToTimeSpan (value);
			}
		}

		[XmlAttribute ("date")]
		public DateTime Date {
			get { return _date; }
			set { _date = value; }
		}

		/// <summary>
		/// String equality is ordinal. For example, a Type of "start" is invalid while "Start" is
		/// valid. An empty TargetGuid fails regardless of the type.
		/// </summary>
		public bool IsValid ()
		{
			return _targetGuid != Guid.Empty &&
				(_type == AttestationReviewControlActionType.Start ||
				_type == AttestationReviewControlActionType.Extend ||
				_type == AttestationReviewControlActionType.Stop);
		}

		public string ToXml ()
		{
			StringBuilder stringWriterBuilder = new StringBuilder ();
			XmlWriterSettings settings = new XmlWriterSettings ();
			settings.Indent = true;
			// The output is just the indented element with no XML declaration, so it can be
			// embedded in other text.
			settings.OmitXmlDeclaration = true;
			using (XmlWriter writer = XmlWriter.Create (stringWriterBuilder, settings)) {
				ToXml (writer);
			}
			return stringWriterBuilder.ToString ();
		}

		public void ToXml (XmlWriter destination)
		{
			_serializer.Serialize (destination, this);
		}

		public static AttestationReviewControlAction FromXml (XmlReader source)
		{
			return (AttestationReviewControlAction)_serializer.Deserialize (source);
		}

		public static AttestationReviewControlAction FromXml (String xml)
		{
			using (StringReader xmlSource = new StringReader (xml)) {
				using (XmlTextReader xmlReader = new XmlTextReader (xmlSource)) {
					// With a null resolver, the reader does not fetch external DTDs or entities
					// that the text refers to.
					xmlReader.XmlResolver = null;
					return FromXml (xmlReader);
				}
			}
		}

		private class _ControlActionComparer : IComparer<AttestationReviewControlAction> {
			public int Compare (AttestationReviewControlAction x, AttestationReviewControlAction y)
			{
				return DateTime.Compare (x.Date, y.Date);
			}
		}
	}
}
