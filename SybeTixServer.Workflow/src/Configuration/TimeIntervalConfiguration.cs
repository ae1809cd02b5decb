using System;
using System.Xml.Serialization;

namespace SybeTixServer.Workflow.Configuration
{
    /// <summary>
    /// Represents a configuration of a time interval.
    /// </summary>
    public class TimeIntervalConfiguration
    {
        public TimeIntervalConfiguration()
        {
        }

        public TimeIntervalConfiguration(int interval, TimeIntervalUnits units)
        {
            // Fields are set directly, bypassing the property checks, so a negative interval or an
            // undefined unit is accepted here.
            _interval = interval;
            _units = units;
        }

        /// <summary>
        /// Gets or sets the number of units that constitute the time interval.
        /// </summary>
        [XmlAttribute("value")]
        public int Interval
        {
            get { return _interval; }
            // Zero passes this check even though IsValid requires a positive value.
            set { ExceptionHelpers.ThrowIfNegative(value); _interval = value; }
        }

        /// <summary>
        /// Gets or sets the units that constitute the time interval.
        /// </summary>
        [XmlAttribute("units")]
        public TimeIntervalUnits Units
        {
            get { return _units; }
            set { ExceptionHelpers.ThrowIfEnumNotDefined(typeof(TimeIntervalUnits), value); _units = value; }
        }

        /// <summary>
        /// Returns the length of the time interval as a TimeSpan object.
        /// </summary>
        [XmlIgnore]
        public TimeSpan IntervalAsTimeSpan
        {
            get
            {
                // For example, 3 with Hours gives 03:00:00. A unit outside the three cases yields
                // TimeSpan.Zero.
                switch (_units)
                {
                case TimeIntervalUnits.Days:
                    return TimeSpan.FromDays(_interval);
                case TimeIntervalUnits.Hours:
                    return TimeSpan.FromHours(_interval);
                case TimeIntervalUnits.Minutes:
                    return TimeSpan.FromMinutes(_interval);
                default:
                    return TimeSpan.Zero;
                }
            }
        }

        public bool IsValid()
        {
            // Units are not checked here.
            return (_interval > 0);
        }

        private int _interval;
        private TimeIntervalUnits _units;
    }
}
