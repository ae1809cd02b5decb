/*
 * Translates the creation and change date parameters into conditions on the whenCreated and
 * whenChanged attributes. GetConditions is the only entry point: it builds a private instance and
 * reads Conditions. Conditions validates both parameter groups before resolving anything, so
 * conflicting input throws ParameterValidationException before any condition exists. Each
 * attribute gets two conditions, one from the single-day parameter and one from the after/before
 * pair. Every date is converted to UTC and formatted by QConvert.ToGeneralizedTimeUTC.
 */
using System;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Filtering;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters;
using SybeTix.ArsPowerShellSnapIn.Utility;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic
{
	public class LifecycleConditions
	{
		private readonly IParameterCollection _parameters;

		public static IConditions GetConditions(IParameterCollection parameters)
		{   
			return new LifecycleConditions(parameters).Conditions;
		}

		private LifecycleConditions(IParameterCollection parameters)
		{
           _parameters = parameters;
		}
		
        /// <summary>
        /// Either bound stays null when its parameter is absent and is then passed to GreaterThen
        /// or LesserThen as null.
        /// </summary>
        private ICondition _ResolveCreatedAfterAndCreatedBefore()
        {
            string dateCreatedAfter = null;
		    string dateCreatedBefore = null;

            ParameterValue parameterValue = _parameters.Get(ParameterId.CreatedAfter);
            if (! parameterValue.IsEmpty)
            {
                DateTime value = (DateTime)parameterValue.Value;
                // ToUniversalTime treats Local or Unspecified values as local time and leaves Utc
                // values unchanged, so the formatted bound is always in UTC.
                DateTime valueUtc = value.ToUniversalTime();
                dateCreatedAfter = QConvert.ToGeneralizedTimeUTC(valueUtc);
            }

            parameterValue = _parameters.Get(ParameterId.CreatedBefore);
            if (! parameterValue.IsEmpty)
            {
                DateTime value = (DateTime)parameterValue.Value;
                DateTime valueUtc = value.ToUniversalTime();
                dateCreatedBefore = QConvert.ToGeneralizedTimeUTC(valueUtc);
            }

            return Condition.Attribute("whenCreated").GreaterThen(dateCreatedAfter).LesserThen(dateCreatedBefore);
		}
	
	    /// <summary>
	    /// Turns one calendar day into a closed range that covers the whole day in local time. For
	    /// example, a value at 15:30 gives local 00:00:00.0000000 to 23:59:59.9999999 of that day.
	    /// In a zone at UTC+2, these become 22:00:00 of the previous day to 21:59:59.9999999 in
	    /// UTC. Date discards the time of day in the input.
	    /// </summary>
	    private ICondition _ResolveCreatedAt()
	    {
            ParameterValue parameterValue = _parameters.Get(ParameterId.CreatedOn);
            if (parameterValue.IsEmpty)
            {
                return Condition.Empty;
            }

            DateTime value = (DateTime)parameterValue.Value;
            DateTime valueUtcFrom = value.Date.ToUniversalTime();
            // Adding one day and subtracting a single tick keeps the upper bound inside the same
            // day instead of at the next midnight.
            DateTime valueUtcTo = value.Date.AddDays(1).AddTicks(-1).ToUniversalTime();
            string createdAfter = QConvert.ToGeneralizedTimeUTC(valueUtcFrom);
            string createdBefore = QConvert.ToGeneralizedTimeUTC(valueUtcTo);

            return Condition.Attribute("whenCreated").GreaterThen(createdAfter).LesserThen(createdBefore);
	    }

        private ICondition _ResolveChangedAfterAndChangedBefore()
        {
            string changedAfter = null;
		    string changedBefore = null;

            ParameterValue parameterValue = _parameters.Get(ParameterId.ChangedAfter);
            if (! parameterValue.IsEmpty)
            {
                DateTime value = (DateTime)parameterValue.Value;
                DateTime valueUtc = value.ToUniversalTime();
                changedAfter = QConvert.ToGeneralizedTimeUTC(valueUtc);
            }

            parameterValue = _parameters.Get(ParameterId.ChangedBefore);
            if (! parameterValue.IsEmpty)
            {
                DateTime value = (DateTime)parameterValue.Value;
                DateTime valueUtc = value.ToUniversalTime();
                changedBefore = QConvert.ToGeneralizedTimeUTC(valueUtc);
            }

            return Condition.Attribute("whenChanged").GreaterThen(changedAfter).LesserThen(changedBefore);
        }
	
        /// <summary>
        /// Mirrors _ResolveCreatedAt for whenChanged, driven by the ChangedAt parameter.
        /// </summary>
        private ICondition _ResolveChangedAt()
        {
            ParameterValue parameterValue = _parameters.Get(ParameterId.ChangedAt);
            if (parameterValue.IsEmpty)
            {
                return Condition.Empty;
            }

            DateTime value = (DateTime)parameterValue.Value;
            DateTime valueUtcFrom = value.Date.ToUniversalTime();
            DateTime valueUtcTo = value.Date.AddDays(1).AddTicks(-1).ToUniversalTime();
            string createdAfter = QConvert.ToGeneralizedTimeUTC(valueUtcFrom);
            string createdBefore = QConvert.ToGeneralizedTimeUTC(valueUtcTo);

            return Condition.Attribute("whenChanged").GreaterThen(createdAfter).LesserThen(createdBefore);
        }
	    
        /// <summary>
        /// Rejects CreatedOn combined with either CreatedAfter or CreatedBefore, and rejects an
        /// after value later than the before value; equal values pass. Absent parameters never
        /// trigger a check.
        /// </summary>
        private void _ValidateCreationParameters()
        {
            ParameterValue createdOn = _parameters.Get(ParameterId.CreatedOn);
            ParameterValue createdAfter = _parameters.Get(ParameterId.CreatedAfter);
            ParameterValue createdBefore = _parameters.Get(ParameterId.CreatedBefore);
            if (! createdAfter.IsEmpty && ! createdOn.IsEmpty)
            {
                throw new ParameterValidationException("");
            }                
            if (! createdBefore.IsEmpty && ! createdOn.IsEmpty)
            {
                throw new ParameterValidationException("");
            }
            if ((! createdAfter.IsEmpty) && (! createdBefore.IsEmpty) && ((DateTime)createdAfter.Value > (DateTime)createdBefore.Value)) 
            {
                throw new ParameterValidationException("");
            }
        }

        /// <summary>
        /// Applies the same three rules as _ValidateCreationParameters to ChangedAt, ChangedAfter
        /// and ChangedBefore.
        /// </summary>
        private void _ValidateChangeParameters()
        {
            ParameterValue changedAt = _parameters.Get(ParameterId.ChangedAt);
            ParameterValue changedAfter = _parameters.Get(ParameterId.ChangedAfter);
            ParameterValue changedBefore = _parameters.Get(ParameterId.ChangedBefore);
            if (! changedAfter.IsEmpty && ! changedAt.IsEmpty)
            {
                throw new ParameterValidationException("");
            }                
            if (! changedBefore.IsEmpty && ! changedAt.IsEmpty)
            {
                throw new ParameterValidationException("");
            }
            if ((! changedAfter.IsEmpty) && (! changedBefore.IsEmpty) && ((DateTime)changedAfter.Value > (DateTime)changedBefore.Value)) 
            {
                throw new ParameterValidationException("");
            }
        }
	           
        public IConditions Conditions
	    {  
            get	
            {
                // Validation runs before any resolver, so a conflicting or reversed pair throws
                // before conditions are built and the caller never receives a partial collection.
                _ValidateCreationParameters();
                _ValidateChangeParameters();

                ConditionCollection conditions = new ConditionCollection();

                // resolve "whenCreated" attribute
                conditions.Set(_ResolveCreatedAt());
                // Both whenCreated conditions are always set, even when their parameters are
                // empty; validation guarantees that at most one of them came from given
                // parameters.
                conditions.Set(_ResolveCreatedAfterAndCreatedBefore());

                // resolve "whenChanged" attribute
                conditions.Set(_ResolveChangedAt());
                // The same holds for whenChanged: ChangedAt and the after/before pair cannot both
                // carry values past validation.
                conditions.Set(_ResolveChangedAfterAndChangedBefore());

                return conditions;
            }
	    }	
    }
}
