/*
 * A request to start, extend or stop a review, serialized with XmlSerializer. It names its target
 * by Guid, with a flag saying whether that Guid names an attestation, and carries a duration and a
 * date. The duration travels as an XML duration string through DurationString, while Duration and
 * DN stay out of the XML. Actions can be ordered by date with the shared ControlActionComparer,
 * and IsValid accepts only a non-empty target together with one of the three type strings.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace SybeTixServer.Workflow.Configuration
{
	public class AttestationReviewControlAction
	{
		private Guid _targetGuid;
		private bool _isAttestationGuid;
		private string _type;
		private TimeSpan _duration;
		private DateTime _date;
		private string _dn;

		#region Properties

		[XmlAttribute("targetGuid")]
		public Guid TargetGuid
		{
			get
			{
				return _targetGuid;
			}

			set
			{
				_targetGuid = value;
			}
		}

		[XmlAttribute("isAttestationGuid")]
		public bool IsAttestationGuid
		{
			get
			{
				return _isAttestationGuid;
			}

			set
			{
				_isAttestationGuid = value;
			}
		}

		[XmlAttribute("type")]
		public string Type
		{
			get
			{
				return _type;
			}

			set
			{
				_type = value;
			}
		}

		[XmlIgnore]
		public TimeSpan Duration
		{
			get
			{
				return _duration;
			}

			set
			{
				ExceptionHelpers.ThrowIfNull(value);

				_duration = value;
			}
		}

		[XmlAttribute("duration")]
		public string DurationString
		{
			get
			{
				// XmlConvert writes the ISO 8601 duration form; for example, two hours becomes
				// "PT2H", and ToTimeSpan turns it back into a TimeSpan on read.
				return XmlConvert.ToString(_duration);
			}

			set
			{
				ExceptionHelpers.ThrowIfNull(value);

				// Text that is not a valid duration makes XmlConvert.ToTimeSpan throw
				// FormatException.
				_duration = XmlConvert.ToTimeSpan(value);
			}
		}

		[XmlAttribute("date")]
		public DateTime Date
		{
			get
			{
				return _date;
			}
			set
			{
				_date = value;
			}
		}

		/// <summary>
		/// XmlIgnore keeps this out of the XML, so the value is lost in a ToXml and FromXml round
		/// trip.
		/// </summary>
		[XmlIgnore]
		public string DN
		{
			get
			{
				return _dn;
			}
			set
			{
				_dn = value;
			}
		}

		#endregion Properties

		#region comparison methods and properties

		class _ControlActionComparer : IComparer<AttestationReviewControlAction>
		{
			/// <summary>
			/// Only the dates are compared. Actions with equal dates compare as equal, so an
			/// unstable sort such as List.Sort may leave them in any order, and a null action
			/// throws NullReferenceException.
			/// </summary>
			public int Compare(AttestationReviewControlAction x, AttestationReviewControlAction y)
			{
				return DateTime.Compare(x.Date, y.Date);
			}
		}

		public static IComparer<AttestationReviewControlAction> ControlActionComparer
		{
			get
			{
				return _controlActionComparer;
			}
		}

		#endregion comparison methods and properties

		public bool IsValid()
		{
			// The type comparison is ordinal and case-sensitive: "start" fails while "Start"
			// passes.
			return (this._targetGuid != Guid.Empty) &&
				(this._type == AttestationReviewControlActionType.Start || this._type == AttestationReviewControlActionType.Extend || this._type == AttestationReviewControlActionType.Stop);
		} // IsValid

		public string ToXml()
		{
			// The writer is disposed before the buffer is read, so the indented, declaration-free
			// output has been fully flushed.
			System.Text.StringBuilder xmlBuffer = new System.Text.StringBuilder();
			XmlWriterSettings settings = new XmlWriterSettings();
			settings.Indent = true;
			settings.OmitXmlDeclaration = true;
			using (XmlWriter xmlWriter = XmlWriter.Create(xmlBuffer, settings))
			{
				ToXml(xmlWriter);
			}
			return xmlBuffer.ToString();
		}

		public void ToXml(XmlWriter destination)
		{
			_serializer.Serialize(destination, this);
		}

		public static AttestationReviewControlAction FromXml(XmlReader source)
		{
			return (AttestationReviewControlAction)_serializer.Deserialize(source);
		} // FromXml

		public static AttestationReviewControlAction FromXml(string xml)
		{
			using (StringReader stringReader = new StringReader(xml))
			{
				using (XmlReader xmlReader = XmlReader.Create(stringReader))
				{
					return FromXml(xmlReader);
				}
			}
		}

		static XmlSerializer _serializer = new XmlSerializer(typeof(AttestationReviewControlAction));

		/// <summary>
		/// One stateless comparer instance serves all callers.
		/// </summary>
		static readonly IComparer<AttestationReviewControlAction> _controlActionComparer = new _ControlActionComparer();
	}
}
