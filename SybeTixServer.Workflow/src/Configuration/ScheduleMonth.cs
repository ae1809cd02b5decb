using System.Xml;
using System.Xml.Serialization;

namespace SybeTixServer.Workflow.Configuration
{
	// Represents schedule month.
	public class ScheduleMonth
	{
		/// <summary>
		/// Bit mask of months, January 1 through December 2048, read bitwise by
		/// AttestationSchedule.
		/// </summary>
		[XmlAttribute("monthNumbers")]
		public MonthEnum MonthNumbers;

		// Returns true if schedule are same
		public static bool IsEqual(ScheduleMonth obj1, ScheduleMonth obj2)
		{
			return (obj1.MonthNumbers == obj2.MonthNumbers);
		}

	}
}
