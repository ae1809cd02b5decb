/*
 * Reads a date range from four related command parameters: from, to, on and recently. Validate
 * runs first and rejects conflicting combinations, or a from date later than the to date. The
 * builder then takes the first case present in a fixed priority order and turns it into a
 * DateInterval. From and to each hold a single date-time, while on and recently each hold a time
 * interval whose begin and end are copied over unchanged.
 */
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters;

using System;


namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory
{
    public class DateIntervalBuilder : IDateIntervalBuilder
    {
        //        
        // Gets date or date interval from parameters.
        // The parameters can contain one of combinations: 
        //          from 
        //          from - to
        //          to,
        //          on,
        //          recently. 
        //         
        IDateInterval IDateIntervalBuilder.CreateDateInterval(IParameterCollection parameters, 
            ParameterId from, ParameterId to, ParameterId on, ParameterId recently)
        {
            Validate(parameters, from, to, on, recently);

            // Validate has already ensured that at most one group is set: from and/or to, on, or
            // recently. So the priority order below only decides between from and to on their own.
            ParameterValue fromParameter = parameters.Get(from);
            ParameterValue toParameter = parameters.Get(to);
            ParameterValue onParameter = parameters.Get(on);
            ParameterValue recentlyParameter = parameters.Get(recently);
            // Both bounds give a closed interval; Validate has already guaranteed that begin is
            // not later than end.
            if (!fromParameter.IsEmpty && !toParameter.IsEmpty)
            {
                DateTime begin = ((IDateTimeParameter)fromParameter.Value).DateTime;
                DateTime end = ((IDateTimeParameter)toParameter.Value).DateTime;
                return new DateInterval(begin, end);
            }
            // Only from gives an interval with no end; only to, handled next, gives one with no
            // begin.
            if (!fromParameter.IsEmpty)
            {
                DateTime begin = ((IDateTimeParameter)fromParameter.Value).DateTime;
                return new DateInterval(begin, null);
            }
            if (!toParameter.IsEmpty)
            {
                var end = ((IDateTimeParameter)toParameter.Value).DateTime;
                return new DateInterval(null, end);
            }
            if (!onParameter.IsEmpty)
            {
                var onValue = ((ITimeIntervalParameter)onParameter.Value);

                return new DateInterval(onValue.Begin, onValue.End);
            }
            if (!recentlyParameter.IsEmpty)
            {
                var recentlyValue = ((ITimeIntervalParameter)recentlyParameter.Value);

                return new DateInterval(recentlyValue.Begin, recentlyValue.End);
            }
            // When no date parameter is given, the result is null rather than an interval with
            // both bounds null.
            return null;
        }

        private static void Validate(IParameterCollection parameters, ParameterId from, ParameterId to, ParameterId on, ParameterId recently)
        {
            ParameterValue fromParameter = parameters.Get(from);
            ParameterValue toParameter = parameters.Get(to);
            ParameterValue onParameter = parameters.Get(on);
            ParameterValue recentlyParameter = parameters.Get(recently);
            if (!fromParameter.IsEmpty && !toParameter.IsEmpty)
            {
                var fromValue = (IDateTimeParameter)fromParameter.Value;
                var toValue = (IDateTimeParameter)toParameter.Value;
                // Equal dates pass; only a from date strictly later than the to date is rejected.
                if (fromValue.DateTime > toValue.DateTime)
                {
                    throw new ParameterValidationException(string.Format(StringTable.E_PARAMETER_START_DATE_GREATER_THEN_END_DATE, from, to));
                }
            }
            // These five checks cover every pair except from with to. So any two of the groups
            // from/to, on and recently are rejected, each with the same mutually-exclusive message
            // naming all four parameters.
            if (!fromParameter.IsEmpty && !onParameter.IsEmpty)
            {
                throw new ParameterValidationException(string.Format(StringTable.E_PARAMETER_DATES_MUTUALLY_EXCLUSIVE, from, to, on, recently));
            }
            if (!toParameter.IsEmpty && !onParameter.IsEmpty)
            {
                throw new ParameterValidationException(string.Format(StringTable.E_PARAMETER_DATES_MUTUALLY_EXCLUSIVE, from, to, on, recently));
            }
            if (!fromParameter.IsEmpty && !recentlyParameter.IsEmpty)
            {
                throw new ParameterValidationException(string.Format(StringTable.E_PARAMETER_DATES_MUTUALLY_EXCLUSIVE, from, to, on, recently));
            }
            if (!toParameter.IsEmpty && !recentlyParameter.IsEmpty)
            {
                throw new ParameterValidationException(string.Format(StringTable.E_PARAMETER_DATES_MUTUALLY_EXCLUSIVE, from, to, on, recently));
            }
            if (!onParameter.IsEmpty && !recentlyParameter.IsEmpty)
            {
                throw new ParameterValidationException(string.Format(StringTable.E_PARAMETER_DATES_MUTUALLY_EXCLUSIVE, from, to, on, recently));
            }
        }
    }
}
