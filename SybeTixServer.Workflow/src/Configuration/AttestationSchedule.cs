using System;
using System.Xml;
using System.Diagnostics;
using System.Xml.Serialization;

namespace SybeTixServer.Workflow.Configuration
{
	// Represents a scheduling options for attestation operations.
	public class AttestationSchedule
	{
		// Returns or sets the schedule type: OneTime or Monthly.
		[XmlAttribute("type")]
		public string ScheduleType
		{
			get => _type;
			set => _type = value;
		}
		
		// Returns or sets the time the attestation should be executed for the first time.
		[XmlAttribute("startDate")]
		public DateTime StartDate
		{
			get => _startDate;
			set
			{
				ExceptionHelpers.ThrowIfNull(value);
				_startDate = value;
			}
		}

		// Returns or sets the duration of the attestation campaign.
		[XmlAttribute("duration")]
		public string DurationString
		{
			// Written as an XML duration through XmlConvert, e.g. 14 days becomes "P14D". A
			// malformed string throws from the setter.
			get => XmlConvert.ToString(_duration);
			set
			{
				ExceptionHelpers.ThrowIfNull(value);
				_duration = XmlConvert.ToTimeSpan(value);
			}
		}

		// Returns or sets the duration of the attestation campaign.
		[XmlIgnore]
		public TimeSpan Duration
		{
			get => _duration;
			set
			{
				ExceptionHelpers.ThrowIfNull(value);
				_duration = value;
			}
		}

		// Returns or sets the schedule day.
		[XmlElement("ScheduleDay")]
		public ScheduleDay ScheduleDays
		{
			get => _scheduleDays;
			set => _scheduleDays = value;
		}

		// Returns or sets the schedule month.
		[XmlElement("ScheduleMonth")]
		public ScheduleMonth ScheduleMonths
		{
			get => _scheduleMonths;
			set => _scheduleMonths = value;
		}

		// Returns or sets the last edit time.
		[XmlAttribute("lastEditTime")]
		public DateTime LastEditTime
		{
			get => _lastEditTime;
			set => _lastEditTime = value;
		}

		// Returns true if schedule are same
		public static bool IsEqual(AttestationSchedule obj1, AttestationSchedule obj2)
		{
			// Both schedules, and their ScheduleDays and ScheduleMonths, must be non-null.
			// LastEditTime is not compared, so two schedules that differ only in edit time count
			// as equal.
			return	obj1.Duration == obj2.Duration &&
					obj1.StartDate == obj2.StartDate &&
					obj1.ScheduleType == obj2.ScheduleType &&
					ScheduleDay.IsEqual(obj1.ScheduleDays, obj2.ScheduleDays) &&
					ScheduleMonth.IsEqual(obj1.ScheduleMonths, obj2.ScheduleMonths);
		}

		// Returns the next run time.(Utc time)
		[XmlIgnore]
		public DateTime? NextRunTime
		{
			get
			{
				// Stays null when a one-time date has passed, for any type other than OneTime or
				// Monthly (including the default Undefined), and when no valid monthly date can be
				// built.
				DateTime? nextRunTime = null;
				DateTime currentTime = DateTime.UtcNow;

				if (this.ScheduleType == AttestationScheduleType.OneTime)
				{
					Trace.TraceInformation("AttestationSchedule.NextRunTime: OneTime, StartDate={0}", this.StartDate);

					// StartDate is compared with UtcNow as it stands, so it is taken to hold UTC.
					// At exactly StartDate it still counts as the next run.
					if (currentTime <= this.StartDate)
						nextRunTime = this.StartDate;
				}
				else if (this.ScheduleType == AttestationScheduleType.Monthly)
				{
					Trace.TraceInformation("AttestationSchedule.NextRunTime: Monthly, StartDate={0}", this.StartDate);

					// Does it possibly be run today
					bool today = false;

					// Does it exceed the end of the month
					bool exceed = false;

					// Does it match the end of the month
					bool match = false;

					// Day of this schedule
					int day = 0;

					// Month of this schedule
					int month = 0;

					// Year of this schedule
					int year = 0;

					// ScheduleDays must be set for a monthly schedule. Only the hour and minute of
					// StartDate are used here. Its date and seconds play no part, and the result
					// always has zero seconds.
					int hour = this.StartDate.Hour;
					int minute = this.StartDate.Minute;

					// Does StartDate time earlier than or equal to current time
					if (hour < currentTime.Hour || (hour == currentTime.Hour && minute <= currentTime.Minute))
						today = true;

					// Schedule run in Day
					if (this.ScheduleDays.Type == ScheduleDayType.Number)
					{
						// Get the day number
						day = this.ScheduleDays.DayNumber;

						// This month's slot is gone if its day is earlier than today, or is today
						// and the time has been reached. At 10:00 on the 15th, with day 15 at
						// 09:30, the run moves to the next selected month. A run at exactly the
						// current minute also moves on.
						if (day < currentTime.Day || (day == currentTime.Day && today == true))
							exceed = true;

						// With no month selected, GetNextMonth returns 0, the probe below fails
						// and the result is null.
						if (IsCurrentMonth(currentTime, this.ScheduleMonths) && exceed == false)
						{
							// First using this month
							month = currentTime.Month;
						}
						else
						{
							// Get next month
							month = GetNextMonth(currentTime.Month, this.ScheduleMonths, out match);
						}

                        // Check if This Month is a corect date
                        bool valid = false;    
                        // DayNumber may not exist in the chosen month, e.g. 31 in April or 29 in
                        // February of a common year. The probe throws and the next selected month
                        // is tried, with match tracking the year step. It stops with null after 11
                        // attempts or when the month does not change.
                        int cycle = 0;

                        while (!valid)
						{
                            cycle++;
                            if (cycle >= 12) return null;
                            try
                            {
                                new DateTime(match ? currentTime.Year + 1 : currentTime.Year, month, day);
                                valid = true;
                            }
                            catch(Exception)
							{
                                int old = month;
                                bool wasNextYear = match;
                                // Get next month
                                month = GetNextMonth(month, this.ScheduleMonths, out match);
                                match = match || wasNextYear;

                                if (old == month) return null; // Come back to the current month, may be some data error.
                            }
                        }

					}
					// Schedule run in WeekDay
					else if (this.ScheduleDays.Type == ScheduleDayType.WeekDay)
					{
						// First we get the date of this month we want.
						day = GetDayInThisMonthByScheduleDay(currentTime, this.ScheduleDays);

						// Schedule run is in this month
						if (IsCurrentMonth(currentTime, this.ScheduleMonths))
						{
							// The slot is still ahead if its day is later than today, or is today
							// and the time has not been reached. Otherwise the day is worked out
							// again from the 1st of the chosen month, because the n-th weekday
							// falls on a different date in each month.
							if (day > currentTime.Day || (day == currentTime.Day && today == false))
							{
								month = currentTime.Month;
							}
							else
							{
								// Get next month
								month = GetNextMonth(currentTime.Month, this.ScheduleMonths, out match);

								// Get the date of this month we want.
								if (month != 0)
									day = GetDayInThisMonthByScheduleDay(new DateTime(match ? currentTime.Year + 1 : currentTime.Year, month, 1), this.ScheduleDays);
							}
						}
						else
						{
							// Get next month
							month = GetNextMonth(currentTime.Month, this.ScheduleMonths, out match);

							// Get the date of this month we want.
							if (month != 0)
								day = GetDayInThisMonthByScheduleDay(new DateTime(match ? currentTime.Year + 1 : currentTime.Year, month, 1), this.ScheduleDays);
						}
					}

					// match comes from the last GetNextMonth call and means the chosen month lies
					// in the following year.
					if (match)
						year = currentTime.Year + 1;
					else
						year = currentTime.Year;

				    try
				    {
    					// Fails and gives null while month or day is still 0. This happens with no
    					// selected month, a ScheduleDays type other than Number or WeekDay, or a
    					// WeekDayInMonth other than First to Fourth or Last.
    					nextRunTime = new DateTime(year, month, day, hour, minute, 0, DateTimeKind.Utc);
				    }
				    catch (Exception ex)
				    {
						Trace.TraceError("AttestationSchedule.NextRunTime: '{0}'", ex.Message);
						return null;
				    }
				}

				Trace.TraceInformation("AttestationSchedule.NextRunTime: nextRunTime={0}", nextRunTime);
				return nextRunTime;
			}
		}

        // Returns the previous run time.(Utc time)
        [XmlIgnore]
        public DateTime? PreviousRunTime
        {
            get
            {
                DateTime? prevRunTime = null;
                DateTime currentTime = DateTime.UtcNow;

                if (this.ScheduleType == AttestationScheduleType.OneTime)
                {
                    Trace.TraceInformation("AttestationSchedule.PreviousRunTime: OneTime, StartDate={0}", this.StartDate);

                    // Strictly after StartDate, so at the exact start time NextRunTime still
                    // returns it and this returns null.
                    if (currentTime > this.StartDate)
                        prevRunTime = this.StartDate;
                }
                else if (this.ScheduleType == AttestationScheduleType.Monthly)
                {
                    Trace.TraceInformation("AttestationSchedule.PreviousRunTime: Monthly, StartDate={0}", this.StartDate);

                    // Does it possibly be run today
                    bool today = false;

                    // Does it exceed the end of the month
                    bool exceed = false;

                    // Does it match the end of the month
                    bool match = false;

                    // Day of this schedule
                    int day = 0;

                    // Month of this schedule
                    int month = 0;

                    // Year of this schedule
                    int year = 0;

                    // This mirrors NextRunTime. Here, today means the start time has not yet
                    // passed, so today's slot is still to come.
                    int hour = this.StartDate.Hour;
                    int minute = this.StartDate.Minute;

                    // Does StartDate time later than or equal to current time
                    if (hour > currentTime.Hour || (hour == currentTime.Hour && minute >= currentTime.Minute))
                        today = true;

                    // Schedule run in Day
                    if (this.ScheduleDays.Type == ScheduleDayType.Number)
                    {
                        // Get the day number
                        day = this.ScheduleDays.DayNumber;

                        // This month's slot has not happened yet when its day is later than today,
                        // or is today and the time is still ahead. In that case the previous
                        // selected month is used. A run at exactly the current minute also falls
                        // back a month.
                        if (day > currentTime.Day || (day == currentTime.Day && today == true))
                            exceed = true;

                        if (IsCurrentMonth(currentTime, this.ScheduleMonths) && exceed == false)
                        {
                            // First using this month
                            month = currentTime.Month;
                        }
                        else
                        {
                            // Get previous month
                            month = GetPreviousMonth(currentTime.Month, this.ScheduleMonths, out match);
                        }

                        // Check if This Month is a corect date
                        bool valid = false;    
                        // Same probe as in NextRunTime, stepping back through the selected months.
                        // Here match means the previous year.
                        int cycle = 0;

                        while (!valid)
                        {
                            cycle++;
                            if (cycle >= 12) return null;
                            try
                            {
                                new DateTime(match ? currentTime.Year - 1 : currentTime.Year, month, day);
                                valid = true;
                            }
                            catch(Exception)
                            {
                                int old = month;
                                bool wasPreviousYear = match;
                                // Get previous month
                                month = GetPreviousMonth(month, this.ScheduleMonths, out match);
                                match = match || wasPreviousYear;

                                if (old == month) return null; // Come back to the current month, may be some data error.
                            }
                        }
                    }
                    // Schedule run in WeekDay
                    else if (this.ScheduleDays.Type == ScheduleDayType.WeekDay)
                    {
                        // First we get the date of this month we want.
                        day = GetDayInThisMonthByScheduleDay(currentTime, this.ScheduleDays);

                        // Schedule run is in this month
                        if (IsCurrentMonth(currentTime, this.ScheduleMonths))
                        {
                            // The slot has passed if its day is earlier than today, or is today
                            // and the time has passed. Otherwise the day is recomputed for the
                            // previous selected month.
                            if (day < currentTime.Day || (day == currentTime.Day && today == false))
                            {
                                month = currentTime.Month;
                            }
                            else
                            {
                                // Get previous month
                                month = GetPreviousMonth(currentTime.Month, this.ScheduleMonths, out match);

                                // Get the date of this month we want.
                                if (month != 0)
                                    day = GetDayInThisMonthByScheduleDay(new DateTime(match ? currentTime.Year - 1 : currentTime.Year, month, 1), this.ScheduleDays);
                            }
                        }
                        else
                        {
                            // Get previous month
                            month = GetPreviousMonth(currentTime.Month, this.ScheduleMonths, out match);

                            // Get the date of this month we want.
                            if (month != 0)
                                day = GetDayInThisMonthByScheduleDay(new DateTime(match ? currentTime.Year - 1 : currentTime.Year, month, 1), this.ScheduleDays);
                        }
                    }

                    if (match)
                        year = currentTime.Year - 1;
                    else
                        year = currentTime.Year;

                    try
                    {
                        prevRunTime = new DateTime(year, month, day, hour, minute, 0, DateTimeKind.Utc);
                    }
                    catch (Exception ex)
                    {
                        Trace.TraceError("AttestationSchedule.NextRunTime: '{0}'", ex.Message);
                        return null;
                    }
                }

                Trace.TraceInformation("AttestationSchedule.PreviousRunTime: previousRunTime={0}", prevRunTime);
                return prevRunTime;
            }
        }
		
		
		/// <summary>
		/// The Undefined default makes NextRunTime and PreviousRunTime return null until a type is
		/// set.
		/// </summary>
		private string _type = AttestationScheduleType.Undefined;
		private DateTime _startDate;
		private TimeSpan _duration;
		private ScheduleDay _scheduleDays;
		private ScheduleMonth _scheduleMonths;
		private DateTime _lastEditTime = DateTime.MinValue;
	}
}
