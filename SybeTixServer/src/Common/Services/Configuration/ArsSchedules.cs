/*
 * Defines the hourly, daily, weekly and monthly schedule parts that are serialized as XML
 * attributes and elements. Each class has a default constructor that sets starting values and a
 * copy constructor. The monthly classes also compare by value through IsEqual.
 */
using System;
using System.Xml.Serialization;

namespace SybeTixServer.Common.Services.Configuration {
	public class ArsHourlySchedule {
		[XmlAttribute("everyHourCount")]
		public int EveryHours { get; set; }

		[XmlAttribute("everyMinuteCount")]
		public int EveryMinutes { get; set; }

		/// <summary>
		/// Starts at every 1 hour and 0 minutes.
		/// </summary>
		public ArsHourlySchedule() {
			EveryHours = 1;
			EveryMinutes = 0;
		}

		public ArsHourlySchedule(ArsHourlySchedule value) {
			EveryHours = value.EveryHours;
			EveryMinutes = value.EveryMinutes;
		}
	}

	public class ArsDailySchedule {
		[XmlAttribute("everyDayCount")]
		public int EveryDays { get; set; }

		public ArsDailySchedule() {
			EveryDays = 1;
		}

		public ArsDailySchedule(ArsDailySchedule value) {
			EveryDays = value.EveryDays;
		}
	}

	public class ArsWeeklySchedule {
		[XmlAttribute("everyWeekCount")]
		public int EveryWeeks { get; set; }

		[XmlAttribute("weekDays")]
		public ArsWeekDayEnum WeekDays { get; set; }

		public ArsWeeklySchedule() {
			EveryWeeks = 1;
			WeekDays = ArsWeekDayEnum.All;
		}

		public ArsWeeklySchedule(ArsWeeklySchedule value) {
			EveryWeeks = value.EveryWeeks;
			WeekDays = value.WeekDays;
		}

		/// <summary>
		/// Translates the framework's DayOfWeek into ArsWeekDayEnum. Undefined is returned only for
		/// values outside Sunday through Saturday, such as (DayOfWeek)7.
		/// </summary>
		public static ArsWeekDayEnum FromDayOfWeek(DayOfWeek dayOfWeek) {
			switch (dayOfWeek) {
				case DayOfWeek.Monday:
					return ArsWeekDayEnum.Monday;
				case DayOfWeek.Tuesday:
					return ArsWeekDayEnum.Tuesday;
				case DayOfWeek.Wednesday:
					return ArsWeekDayEnum.Wednesday;
				case DayOfWeek.Thursday:
					return ArsWeekDayEnum.Thursday;
				case DayOfWeek.Friday:
					return ArsWeekDayEnum.Friday;
				case DayOfWeek.Saturday:
					return ArsWeekDayEnum.Saturday;
				case DayOfWeek.Sunday:
					return ArsWeekDayEnum.Sunday;
				default:
					return ArsWeekDayEnum.Undefined;
			}
		}
	}

	public class ArsMonthlySchedule {
		[XmlAttribute("monthNumbers")]
		public ArsMonthEnum MonthNumbers { get; set; }

		[XmlElement("Days")]
		public ArsMonthlyScheduleDays Days { get; set; }

		/// <summary>
		/// MonthNumbers keeps its enum default; only Days gets an object.
		/// </summary>
		public ArsMonthlySchedule() {
			Days = new ArsMonthlyScheduleDays();
		}

		public ArsMonthlySchedule(ArsMonthlySchedule value) {
			MonthNumbers = value.MonthNumbers;
			// Days is copied into a new object, so changing the copy's days leaves the source
			// untouched.
			Days = new ArsMonthlyScheduleDays(value.Days);
		}

		/// <summary>
		/// Equal when MonthNumbers match and the two Days objects match field by field; a null
		/// argument throws NullReferenceException.
		/// </summary>
		public static bool IsEqual(ArsMonthlySchedule obj1, ArsMonthlySchedule obj2) {
			return obj1.MonthNumbers == obj2.MonthNumbers && ArsMonthlyScheduleDays.IsEqual(obj1.Days, obj2.Days);
		}
	}

	public class ArsMonthlyScheduleDays {
		[XmlAttribute("type")]
		public ArsMonthDayType Type { get; set; }

		[XmlAttribute("dayNumber")]
		public int DayNumber { get; set; }

		[XmlAttribute("weekDay")]
		public DayOfWeek WeekDay { get; set; }

		[XmlAttribute("weekDayInMonth")]
		public ArsMonthWeekNumberEnum WeekDayInMonth { get; set; }

		/// <summary>
		/// WeekDay is not set here and stays at DayOfWeek's default, Sunday.
		/// </summary>
		public ArsMonthlyScheduleDays() {
			Type = ArsMonthDayType.Number;
			DayNumber = 1;
			WeekDayInMonth = ArsMonthWeekNumberEnum.First;
		}

		public ArsMonthlyScheduleDays(ArsMonthlyScheduleDays value) {
			Type = value.Type;
			DayNumber = value.DayNumber;
			WeekDay = value.WeekDay;
			WeekDayInMonth = value.WeekDayInMonth;
		}

		/// <summary>
		/// Compares all four fields, so two day settings of type Number that differ only in WeekDay
		/// are still unequal.
		/// </summary>
		public static bool IsEqual(ArsMonthlyScheduleDays obj1, ArsMonthlyScheduleDays obj2) {
			return obj1.Type == obj2.Type &&
				obj1.DayNumber == obj2.DayNumber &&
				obj1.WeekDay == obj2.WeekDay &&
				obj1.WeekDayInMonth == obj2.WeekDayInMonth;
		}
	}
}
