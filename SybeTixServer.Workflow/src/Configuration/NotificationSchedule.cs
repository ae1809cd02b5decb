/*
 * Describes when notifications are sent: a kind, a daily window from start to end time, a repeat
 * interval, the enabled weekdays, a message cap and a condition. TimeSpan values reach XML as
 * xs:duration strings through the string properties, whose setters go through the range checks,
 * and the weekdays reach it as a space-separated list of names.
 */
using System;
using System.Xml;
using System.Xml.Serialization;

namespace SybeTixServer.Common.Services.Configuration
{
	public class NotificationSchedule
	{
		private NotificationScheduleKind _scheduleKind;
		/// <summary>
		/// The defaults give a whole-day window, 00:00:00 to 23:59:59, repeating every hour.
		/// </summary>
		private TimeSpan _startTime = TimeSpan.Zero;
		private TimeSpan _endTime = new TimeSpan(23, 59, 59);
		private TimeSpan _interval = new TimeSpan(1, 0, 0);
		private readonly NotificationScheduleDaysOfWeek _daysOfWeek = new NotificationScheduleDaysOfWeek();
		private int _maxMessages;
		private WorkflowObjectFilter _condition;

		#region Public XML serialization members

		[XmlAttribute("kind")]
		public NotificationScheduleKind ScheduleKind
		{
			get { return _scheduleKind; }
			set { _scheduleKind = value; }
		}

		[XmlIgnore]
		public NotificationScheduleDaysOfWeek DaysOfWeek
		{
			get { return _daysOfWeek; }
		}

		[XmlIgnore]
		public TimeSpan StartTime
		{
			get { return _startTime; }
			set
			{
				// The allowed range is zero to ten days inclusive, that is 0 to 8,640,000,000,000
				// ticks; anything outside it throws ArgumentException.
				if (value.Ticks < 0 || value.Ticks > TimeSpan.TicksPerDay * 10)
					throw new ArgumentException();

				_startTime = value;
			}
		}

		[XmlIgnore]
		public TimeSpan Interval
		{
			get { return _interval; }
			set
			{
				// Interval must be at least one minute and at most ten days: 30 seconds throws, 60
				// seconds is accepted.
				if (value.Ticks < TimeSpan.TicksPerSecond * 60 ||
					value.Ticks > TimeSpan.TicksPerDay * 10)
					throw new ArgumentException();

				_interval = value;
			}
		}

		[XmlIgnore]
		public TimeSpan EndTime
		{
			get { return _endTime; }
			set
			{
				if (value.Ticks < 0 || value.Ticks > TimeSpan.TicksPerDay * 10)
					throw new ArgumentException();

				_endTime = value;
			}
		}

		[XmlAttribute("maxMessages")]
		public int MaximumMessageCount
		{
			get { return _maxMessages; }
			set { _maxMessages = value; }  // 0 = none
		}

		public WorkflowObjectFilter Condition
		{
			get { return _condition; }
			set { _condition = value; }
		}

		#endregion

		#region Additional public XML serialization members

		[XmlIgnore]
		public bool MaximumMessageCountSpecified
		{
			// Follows XmlSerializer's Specified convention: maxMessages is written only when it is
			// above zero, and the setter discards what the serializer assigns while reading.
			get { return _maxMessages > 0; }
			set
			{
				// Dummy setter.
			}
		}

		[XmlAttribute("time")]
		public string StartTimeString
		{
			get
			{
				// XmlConvert writes xs:duration text, so a one-hour start time is written as
				// "PT1H".
				return XmlConvert.ToString(StartTime);
			}
			set
			{
				StartTime = XmlConvert.ToTimeSpan(value);
			}
		}

		[XmlAttribute("endTime")]
		public string EndTimeString
		{
			get
			{
				// Returning null leaves endTime and interval out of the XML for non-hourly kinds,
				// although their setters still accept values read from XML.
				if (_scheduleKind != NotificationScheduleKind.Hourly)
				{
					// Not applicable.
					return null;
				}

				return XmlConvert.ToString(EndTime);
			}
			set
			{
				// Parsing goes through EndTime, so an out-of-range duration in the XML throws
				// during deserialization.
				EndTime = XmlConvert.ToTimeSpan(value);
			}
		}

		[XmlAttribute("interval")]
		public string IntervalString
		{
			get
			{
				if (_scheduleKind != NotificationScheduleKind.Hourly)
				{
					// Not applicable.
					return null;
				}

				return XmlConvert.ToString(Interval);
			}
			set
			{
				Interval = XmlConvert.ToTimeSpan(value);
			}
		}

		[XmlAttribute("daysOfWeek")]
		public string DaysOfWeekString
		{
			get
			{
				return _daysOfWeek.ToString();
			}
			set
			{
				_daysOfWeek.Parse(value);
			}
		}

		#endregion
	}

	// Specifies a combination of days of the week, for the purpose of notification generation.
	public class NotificationScheduleDaysOfWeek
	{
		/// <summary>
		/// Indexed by the DayOfWeek value, Sunday at 0 through Saturday at 6.
		/// </summary>
		private readonly bool[] _days = new bool[7];

		public NotificationScheduleDaysOfWeek()
		{
			for (int i = 0; i < _days.Length; ++i)
			{
				// All days are enabled initially.
				_days[i] = true;
			}
		}

		public bool this[DayOfWeek day]
		{
			get
			{
				return _days[(int)day];
			}
			set
			{
				_days[(int)day] = value;
			}
		}

		public override string ToString()
		{
			System.Text.StringBuilder str = new System.Text.StringBuilder();

			// Lists the enabled days in index order, separated by spaces: Monday and Friday give
			// "Monday Friday", and no days give an empty string.
			for (int i = 0; i < _days.Length; ++i)
			{
				if (_days[i])
				{
					if (str.Length > 0)
						str.Append(' ');

					str.Append((DayOfWeek)i);
				}
			}

			return str.ToString();
		}

		public void Parse(string days)
		{
			// Every day is cleared first, so only the named days end up enabled and an empty
			// string disables all seven.
			int i;
			for (i = 0; i < _days.Length; ++i)
			{
				// Disable all days initially.
				_days[i] = false;
			}

			// Separators may repeat: "Monday, Friday" splits into "Monday", "" and "Friday", and
			// the empty piece is skipped.
			string[] selectedDays = days.Split(new char[] { ' ', ',', '\t', ';' });

			for (i = 0; i < selectedDays.Length; ++i)
			{
				string dowDesc = selectedDays[i];
				if (string.IsNullOrEmpty(dowDesc))
					continue;

				// Enum.Parse is case-sensitive here, so "monday" throws ArgumentException.
				DayOfWeek dow = (DayOfWeek)Enum.Parse(typeof(DayOfWeek), dowDesc);
				_days[(int)dow] = true;
			}
		}
	}
}
