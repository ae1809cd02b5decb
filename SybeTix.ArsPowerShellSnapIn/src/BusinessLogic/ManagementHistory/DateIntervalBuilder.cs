/*
 * Turns up to four date parameters into one DateInterval after checking that they do not conflict.
 * Validate runs first and throws ParameterValidationException when the start is later than the
 * end, when from or to is combined with on or recently, or when on is combined with recently. Only
 * from together with to is an allowed pair. The interval is then chosen in a fixed order: both
 * bounds, from alone, to alone, on, then recently. When all four are empty the result is null.
 */
using System;
using System.Linq;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory
{
	public class DateIntervalBuilder : IDateIntervalBuilder
	{
		#region IDateIntervalBuilder Members

		/// <summary>
		/// Explicit interface implementation, so callers reach this only through an
		/// IDateIntervalBuilder reference.
		/// </summary>
		IDateInterval IDateIntervalBuilder.CreateDateInterval(IParameterCollection parameters, ParameterId from, ParameterId to, ParameterId on, ParameterId recently)
		{
			Validate(parameters, from, to, on, recently);

			var fromParameter = parameters.Get(from);
			var toParameter = parameters.Get(to);
			var onParameter = parameters.Get(on);
			var recentlyParameter = parameters.Get(recently);

			// Validate has already rejected mixes, so by here the set values are from and/or to,
			// or exactly one of on and recently, and at most one branch can apply.
			if (!fromParameter.IsEmpty && !toParameter.IsEmpty)
			{
				var begin = ((IDateTimeParameter)fromParameter.Value).DateTime;
				var end = ((IDateTimeParameter)toParameter.Value).DateTime;

				return new DateInterval(begin, end);
			}
			
			if (!fromParameter.IsEmpty)
			{
				var begin = ((IDateTimeParameter)fromParameter.Value).DateTime;

				// Only a start was given, so null is passed as the end bound.
				return new DateInterval(begin, null);
			}

			if (!toParameter.IsEmpty)
			{
				var end = ((IDateTimeParameter)toParameter.Value).DateTime;
				
				// Only an end was given, so null is passed as the start bound.
				return new DateInterval(null, end);
			}

			if (!onParameter.IsEmpty)
			{
				// On and recently both arrive as ready-made intervals whose Begin and End are
				// copied across unchanged.
				var interval = ((ITimeIntervalParameter)onParameter.Value);
				
				return new DateInterval(interval.Begin, interval.End);
			}

			if (!recentlyParameter.IsEmpty)
			{
				var interval = ((ITimeIntervalParameter)recentlyParameter.Value);

				return new DateInterval(interval.Begin, interval.End);
			}

			// Null signals that no date parameter was supplied.
			return null;
		}

		#endregion

		private static void Validate(IParameterCollection parameters, ParameterId from, ParameterId to, ParameterId on, ParameterId recently)
		{
			var fromParameter = parameters.Get(from);
			var toParameter = parameters.Get(to);
			var onParameter = parameters.Get(on);
			var recentlyParameter = parameters.Get(recently);

			if (!fromParameter.IsEmpty && !toParameter.IsEmpty)
			{
				var begin = ((IDateTimeParameter)fromParameter.Value);
				var end = ((IDateTimeParameter)toParameter.Value);

				// Equal dates pass; only a start strictly later than the end is rejected.
				if (begin.DateTime > end.DateTime)
					throw new ParameterValidationException(string.Format(StringTable.E_PARAMETER_START_DATE_GREATER_THEN_END_DATE, from, to));
			}

			// Each check from here throws when two mutually exclusive parameters are both set, and
			// every one formats the same message with all four parameter ids.
			if (!fromParameter.IsEmpty && !onParameter.IsEmpty)
				throw new ParameterValidationException(string.Format(StringTable.E_PARAMETER_DATES_MUTUALLY_EXCLUSIVE, from, to, on, recently));

			if (!toParameter.IsEmpty && !onParameter.IsEmpty)
				throw new ParameterValidationException(string.Format(StringTable.E_PARAMETER_DATES_MUTUALLY_EXCLUSIVE, from, to, on, recently));

			if (!fromParameter.IsEmpty && !recentlyParameter.IsEmpty)
				throw new ParameterValidationException(string.Format(StringTable.E_PARAMETER_DATES_MUTUALLY_EXCLUSIVE, from, to, on, recently));

			if (!toParameter.IsEmpty && !recentlyParameter.IsEmpty)
				throw new ParameterValidationException(string.Format(StringTable.E_PARAMETER_DATES_MUTUALLY_EXCLUSIVE, from, to, on, recently));
			
			if (!onParameter.IsEmpty && !recentlyParameter.IsEmpty)
				throw new ParameterValidationException(string.Format(StringTable.E_PARAMETER_DATES_MUTUALLY_EXCLUSIVE, from, to, on, recently));
		}
	}
}
