/*
 * Describes when an attestation runs, either once at StartDate or monthly on a numbered day or a
 * weekday pattern within selected months, and computes the next and previous run times in UTC.
 * Both computations take the time of day from StartDate and pick a day and month by stepping
 * through ScheduleMonths with ArsSchedule helpers. Any exception inside either computation is
 * traced and yields null instead of a date. Duration is serialized through DurationString.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using System.Diagnostics;

namespace SybeTixServer.Common.Services.Configuration {
	[Obsolete]
	public class AttestationSchedule {
		/// <summary>
		/// The default type is Undefined, and with it both run-time computations return null.
		/// </summary>
		private string _type = AttestationScheduleType.Undefined;
		private DateTime _startDate;
		private TimeSpan _duration;
		private ArsMonthlyScheduleDays _scheduleDays;
		private ScheduleMonth _scheduleMonths;
		private DateTime _lastEditTime = DateTime.MinValue;

		[XmlAttribute ("type")]
		public string ScheduleType {
			get { return _type; }
			set { _type = value; }
		}

		[XmlAttribute ("startDate")]
		public DateTime StartDate {
			get { return _startDate; }
			// Local times are stored as UTC, while Utc and Unspecified values are stored
			// unchanged. Later comparisons against DateTime.UtcNow therefore treat an Unspecified
			// value as if it were UTC.
			set {
				ExceptionHelpers.ThrowIfNull (value);
				if (value.Kind == DateTimeKind.Local) {
					// Convert to UTC, so the time stays the same across time zones
					_startDate = value.ToUniversalTime ();
				} else {
					_startDate = value;
				}
			}
		}

		[XmlIgnore]
		public TimeSpan Duration {
			get { return _duration; }
			set {
				ExceptionHelpers.ThrowIfNull (value);
				_duration = value;
			}
		}

		[XmlElement ("ScheduleDay")]
		public ArsMonthlyScheduleDays ScheduleDays {
			get { return _scheduleDays; }
			set { _scheduleDays = value; }
		}

		[XmlElement ("ScheduleMonth")]
		public ScheduleMonth ScheduleMonths {
			get { return _scheduleMonths; }
			set { _scheduleMonths = value; }
		}

		[XmlAttribute ("lastEditTime")]
		public DateTime LastEditTime {
			get { return _lastEditTime; }
			set { _lastEditTime = value; }
		}

		/// <summary>
		/// LastEditTime is not compared, so two schedules that differ only in edit time count as
		/// equal. ScheduleMonth.IsEqual reads both arguments, so both schedules need non-null
		/// ScheduleMonths.
		/// </summary>
		public static bool IsEqual (AttestationSchedule obj1, AttestationSchedule obj2)
		{
			return obj1.Duration == obj2.Duration &&
				obj1.StartDate == obj2.StartDate &&
				obj1.ScheduleType == obj2.ScheduleType &&
				ArsMonthlyScheduleDays.IsEqual (obj1.ScheduleDays, obj2.ScheduleDays) &&
				ScheduleMonth.IsEqual (obj1.ScheduleMonths, obj2.ScheduleMonths);
		}

		[XmlIgnore]
		public DateTime? NextRunTime {
			get {
				DateTime? retVal = null;
				try {
					DateTime utcNow = DateTime.UtcNow;
					// A one-time schedule has a next run only while now is at or before StartDate;
					// after that the result is null.
					if (ScheduleType == AttestationScheduleType.OneTime) {
						Trace.TraceInformation ("[AttestationSchedule.NextRunTime]: OneTime, StartDate={0}, Now={1}",
							StartDate.ToString ("o"),
							utcNow.ToString ("o"));
						if (utcNow <= StartDate) {
							retVal = StartDate;
						}
					} else if (ScheduleType == AttestationScheduleType.Monthly) {
						Trace.TraceInformation ("[AttestationSchedule.NextRunTime]: Monthly, StartDate={0}, Now={1}",
							StartDate.ToString ("o"),
							utcNow.ToString ("o"));

						bool thisHour = false;
						bool thisDayMonth = false;
						bool nextYear = false;
						int nextDay = 0;
						int nextMonth = 0;
						int nextYearNum = 0;
						int hour = StartDate.Hour;
						int minute = StartDate.Minute;
						// thisHour means today's run time has already been reached. For example,
						// with StartDate at 09:30, a current time of 09:30 sets it, while 09:29
						// does not.
						if (hour < utcNow.Hour || (hour == utcNow.Hour && minute <= utcNow.Minute))
							thisHour = true;
						if (ScheduleDays.Type == ArsMonthDayType.Number) {
							// Number of day each month
							nextDay = ScheduleDays.DayNumber;
							// thisDayMonth means this month's run has already happened. For
							// example, with DayNumber 15 and the current date the 15th at 10:00, a
							// 09:30 start sets it, so the current month is skipped.
							if (nextDay < utcNow.Day || (nextDay == utcNow.Day && thisHour != false)) {
								thisDayMonth = true;
							}
							// When ScheduleMonths is null, nextMonth stays 0. The test date below
							// then fails, the month cannot change, and null is returned.
							if (ScheduleMonths != null) {
								if (ArsSchedule.IsCurrentMonth (utcNow, ScheduleMonths.MonthNumbers) && !thisDayMonth) {
									nextMonth = utcNow.Month;
								} else {
									nextMonth = ArsSchedule.GetNextMonth (utcNow.Month, ScheduleMonths.MonthNumbers, out nextYear);
								}
							}

							// Validate date
							bool validDay = false;
							int nextMonthValidate = 0;
							// The loop checks that the chosen day exists in the chosen month. For
							// example, a DayNumber of 31 fails in a 30-day month, and the next
							// month returned by GetNextMonth is tried instead. The counter allows
							// at most 11 attempts, and null is returned if none succeeds.
							while (!validDay) {
								nextMonthValidate++;
								if (nextMonthValidate >= 12)
									return null;
								try {
									DateTime test = new DateTime (
										nextYear ? utcNow.Year + 1 : utcNow.Year,
										nextMonth,
										nextDay);
									validDay = true;
								} catch (Exception) {
									int oldMonth = nextMonth;
									bool wasNextYear = nextYear;
									if (ScheduleMonths != null) {
										nextMonth = ArsSchedule.GetNextMonth (nextMonth, ScheduleMonths.MonthNumbers, out nextYear);
										// Once a step crosses into the next year, the flag stays
										// set even if later steps report no rollover.
										nextYear = nextYear || wasNextYear;
									}
									// If GetNextMonth returns the same month, no other month can
									// be tried, so there is no valid date.
									if (oldMonth == nextMonth)
										return null;
								}
							}
						} else if (ScheduleDays.Type == ArsMonthDayType.WeekDay) {
							// Number of day in current month
							nextDay = ArsSchedule.GetDayInThisMonthByScheduleDay (utcNow, ScheduleDays);
							if (ScheduleMonths != null) {
								if (ArsSchedule.IsCurrentMonth (utcNow, ScheduleMonths.MonthNumbers)) {
									// The current month is used only if the computed weekday date
									// is still ahead: either a later day, or today with the run
									// time not yet reached.
									if (nextDay > utcNow.Day || (nextDay == utcNow.Day && !thisHour)) {
										nextMonth = utcNow.Month;
										goto FormResult;
									}
								}
								nextMonth = ArsSchedule.GetNextMonth (utcNow.Month, ScheduleMonths.MonthNumbers, out nextYear);
								// The weekday date is recomputed for the chosen month, using its
								// first day as the reference.
								DateTime next = new DateTime (nextYear ? utcNow.Year + 1 : utcNow.Year, nextMonth, 1);
								nextDay = ArsSchedule.GetDayInThisMonthByScheduleDay (next, ScheduleDays);
							}
						}
// The result is always built in UTC with seconds set to zero. The year is either this year or the
// next; the code never moves further ahead.
FormResult:
						if (nextYear) {
							nextYearNum = utcNow.Year + 1;
						} else {
							nextYearNum = utcNow.Year;
						}
						retVal = new DateTime (nextYearNum, nextMonth, nextDay, hour, minute, 0, 0, DateTimeKind.Utc);
					}
				} catch (Exception ex) {
					Trace.TraceError ("[AttestationSchedule.NextRunTime]: {0}", ex.Message);
				}
				Trace.TraceInformation ("[AttestationSchedule.NextRunTime]: nextRunTime={0}", retVal);
				return retVal;
			}
		}

		/// <summary>
		/// Mirrors NextRunTime but looks backwards from dueTime, or from UtcNow when dueTime is
		/// null. A year flag here means the previous year.
		/// </summary>
		public DateTime? GetPreviousRunTime (DateTime? dueTime)
		{
			DateTime? retVal = null;
			try {
				DateTime utcNow = DateTime.UtcNow;
				if (dueTime.HasValue) utcNow = dueTime.Value;
				if (ScheduleType == AttestationScheduleType.OneTime) {
					Trace.TraceInformation ("[AttestationSchedule.PreviousRunTime]: OneTime, StartDate={0}, Now={1}",
						StartDate.ToString ("o"),
						utcNow.ToString ("o"));
					// A one-time schedule has a previous run once the reference time is at or
					// after StartDate.
					if (utcNow >= StartDate) {
						retVal = StartDate;
					}
				} else if (ScheduleType == AttestationScheduleType.Monthly) {
					Trace.TraceInformation ("[AttestationSchedule.PreviousRunTime]: Monthly, StartDate={0}, Now={1}",
						StartDate.ToString ("o"),
						utcNow.ToString ("o"));

					bool thisHour = false;
					bool thisDayMonth = false;
					bool nextYear = false;
					int nextDay = 0;
					int nextMonth = 0;
					int nextYearNum = 0;
					int hour = StartDate.Hour;
					int minute = StartDate.Minute;
					// The comparison is inverted relative to NextRunTime: thisHour means today's
					// run time is still ahead. At exactly the run minute it is false, so a run at
					// that minute counts as already past.
					if (hour > utcNow.Hour || (hour == utcNow.Hour && minute > utcNow.Minute))
						thisHour = true;
					if (ScheduleDays.Type == ArsMonthDayType.Number) {
						// Number of day each month
						nextDay = ScheduleDays.DayNumber;
						// thisDayMonth here means this month's run has not happened yet, so the
						// search moves to an earlier scheduled month.
						if (nextDay > utcNow.Day || (nextDay == utcNow.Day && thisHour != false)) {
							thisDayMonth = true;
						}
						if (ScheduleMonths != null) {
							if (ArsSchedule.IsCurrentMonth (utcNow, ScheduleMonths.MonthNumbers) && !thisDayMonth) {
								nextMonth = utcNow.Month;
							} else {
								nextMonth = ArsSchedule.GetPreviousMonth (utcNow.Month, ScheduleMonths.MonthNumbers, out nextYear);
							}
						}

						// Validate date
						bool validDay = false;
						int nextMonthValidate = 0;
						// Same validation as in NextRunTime, but stepping back through
						// GetPreviousMonth and using the previous year when the flag is set.
						while (!validDay) {
							nextMonthValidate++;
							if (nextMonthValidate >= 12)
								return null;
							try {
								DateTime test = new DateTime (
									nextYear ? utcNow.Year - 1 : utcNow.Year,
									nextMonth,
									nextDay);
								validDay = true;
							} catch (Exception) {
								int oldMonth = nextMonth;
								bool wasNextYear = nextYear;
								if (ScheduleMonths != null) {
									nextMonth = ArsSchedule.GetPreviousMonth (nextMonth, ScheduleMonths.MonthNumbers, out nextYear);
									nextYear = nextYear || wasNextYear;
								}
								if (oldMonth == nextMonth)
									return null;
							}
						}
					} else if (ScheduleDays.Type == ArsMonthDayType.WeekDay) {
						// Number of day in current month
						nextDay = ArsSchedule.GetDayInThisMonthByScheduleDay (utcNow, ScheduleDays);
						if (ScheduleMonths != null) {
							if (ArsSchedule.IsCurrentMonth (utcNow, ScheduleMonths.MonthNumbers)) {
								// The current month counts only if its weekday date has already
								// passed, or is today with the run time reached.
								if (nextDay < utcNow.Day || (nextDay == utcNow.Day && !thisHour)) {
									nextMonth = utcNow.Month;
									goto FormResult;
								}
							}
							nextMonth = ArsSchedule.GetPreviousMonth (utcNow.Month, ScheduleMonths.MonthNumbers, out nextYear);
							DateTime next = new DateTime (nextYear ? utcNow.Year - 1 : utcNow.Year, nextMonth, 1);
							nextDay = ArsSchedule.GetDayInThisMonthByScheduleDay (next, ScheduleDays);
						}
					}
// Built the same way as the next run time, but a set year flag subtracts one year.
FormResult:
					if (nextYear) {
						nextYearNum = utcNow.Year - 1;
					} else {
						nextYearNum = utcNow.Year;
					}
					retVal = new DateTime (nextYearNum, nextMonth, nextDay, hour, minute, 0, 0, DateTimeKind.Utc);
				}
			} catch (Exception ex) {
				Trace.TraceError ("[AttestationSchedule.NextRunTime]: '{0}'", ex.Message);
			}
			Trace.TraceInformation ("[AttestationSchedule.PreviousRunTime]: previousRunTime={0}", retVal);
			return retVal;
		}

		[XmlAttribute ("duration")]
		public string DurationString {
			get { return XmlConvert.ToString (_duration); }
			set {
				ExceptionHelpers.ThrowIfNull (value);
				_duration = XmlConvert.ToTimeSpan (value);
			}
		}
	}

	[Obsolete]
	public class AttestationScheduleType {
		public const string Undefined = "Undefined";
		public const string OneTime = "OneTime";
		public const string Monthly = "Monthly";
	}

	[Obsolete]
	public class ScheduleMonth {
		[XmlAttribute ("monthNumbers")]
		public ArsMonthEnum MonthNumbers;

		public static bool IsEqual (ScheduleMonth obj1, ScheduleMonth obj2)
		{
			// Both arguments must be non-null.
			return obj1.MonthNumbers == obj2.MonthNumbers;
		}
	}
}
