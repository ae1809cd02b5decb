/*
 * Turns the parameters of an object search into a collection of directory search conditions.
 * CreateConditions walks the supplied parameter ids and looks each up in a fixed table that maps
 * it to an attribute name. Each match becomes a value condition through the injected
 * IConditionBuilder. It then adds creation and change date ranges, built with the injected
 * IConditionFactory after the date parameters pass validation. Last come conditions for each
 * string key of the ObjectAttributes hashtable.
 */
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Filtering;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters;
using SybeTix.ArsPowerShellSnapIn.Utility;
using System;
using System.Collections;
using System.Collections.Generic;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.GetObject
{
    /// <summary>
    /// Uses two collaborators: the builder makes the per-attribute value conditions, and the
    /// factory makes only the whenCreated and whenChanged range conditions.
    /// </summary>
    internal class SearchConditionsBuilder : ISearchConditionsBuilder
    {
        /// <summary>
        /// Pairs a directory attribute name with the function that turns a parameter value into a
        /// condition on that attribute.
        /// </summary>
        private struct ConditionInfo
        {
            public readonly string Attribute;
            /// <summary>
            /// Called with the attribute name and the raw parameter value exactly as stored in the
            /// parameter collection.
            /// </summary>
            public readonly Func<string, object, ICondition> CreatorFunc;
            public ConditionInfo(string attribute, Func<string, object, ICondition> creatorFunc)
            {
                Attribute = attribute;
                CreatorFunc = creatorFunc;
            }
        }

        private readonly IConditionFactory factory;
        private readonly IConditionBuilder builder;
        /// <summary>
        /// Covers only the parameters handled by the lookup loop; date and ObjectAttributes
        /// parameters have no entry and are resolved by the dedicated methods below.
        /// </summary>
        private readonly Dictionary<ParameterId, ConditionInfo> map;

        public SearchConditionsBuilder(IConditionFactory factory, IConditionBuilder builder)
        {
            this.factory = factory;
            this.builder = builder;
            // Every entry currently uses MultiValueCondition, a method group bound to this
            // instance, so each builder instance has its own table. Supporting a new simple
            // attribute parameter only needs one more entry here; a parameter without an entry is
            // silently ignored by CreateConditions.
            this.map = new Dictionary<ParameterId, ConditionInfo>()
            {
                { ParameterId.Name, new ConditionInfo("name", MultiValueCondition)},
                { ParameterId.DisplayName, new ConditionInfo("displayName", MultiValueCondition)},
                { ParameterId.Description, new ConditionInfo("description", MultiValueCondition)},
                { ParameterId.Anr, new ConditionInfo("anr", MultiValueCondition)},
                { ParameterId.City, new ConditionInfo("l", MultiValueCondition)},
                { ParameterId.Company, new ConditionInfo("company", MultiValueCondition)},
                { ParameterId.Department, new ConditionInfo("department", MultiValueCondition)},
                { ParameterId.Fax, new ConditionInfo("facsimileTelephoneNumber", MultiValueCondition)},
                { ParameterId.FirstName, new ConditionInfo("givenName", MultiValueCondition)},
                { ParameterId.HomePhone, new ConditionInfo("homePhone", MultiValueCondition)},
                { ParameterId.Initials, new ConditionInfo("initials", MultiValueCondition)},
                { ParameterId.LastName, new ConditionInfo("sn", MultiValueCondition)},
                { ParameterId.MobilePhone, new ConditionInfo("mobile", MultiValueCondition)},
                { ParameterId.Notes, new ConditionInfo("info", MultiValueCondition)},
                { ParameterId.Office, new ConditionInfo("physicalDeliveryOfficeName", MultiValueCondition)},
                { ParameterId.Pager, new ConditionInfo("pager", MultiValueCondition)},
                { ParameterId.PhoneNumber, new ConditionInfo("telephoneNumber", MultiValueCondition)},
                { ParameterId.PostalCode, new ConditionInfo("postalCode", MultiValueCondition)},
                { ParameterId.PostOfficeBox, new ConditionInfo("postOfficeBox", MultiValueCondition)},
                { ParameterId.SamAccountName, new ConditionInfo("sAMAccountName", MultiValueCondition)},
                { ParameterId.StateOrProvince, new ConditionInfo("st", MultiValueCondition)},
                { ParameterId.StreetAddress, new ConditionInfo("streetAddress", MultiValueCondition)},
                { ParameterId.Title, new ConditionInfo("title", MultiValueCondition)},
                { ParameterId.UserPrincipalName, new ConditionInfo("userPrincipalName", MultiValueCondition)},
                { ParameterId.WebPage, new ConditionInfo("wWWHomePage", MultiValueCondition)},
                { ParameterId.HomeDirectory, new ConditionInfo("homeDirectory", MultiValueCondition)},
                { ParameterId.HomeDrive, new ConditionInfo("homeDrive", MultiValueCondition)},
                { ParameterId.ProfilePath, new ConditionInfo("profilePath", MultiValueCondition)},
                { ParameterId.LogonScript, new ConditionInfo("scriptPath", MultiValueCondition)},
                { ParameterId.Email, new ConditionInfo("mail", MultiValueCondition)},
                { ParameterId.DnsName, new ConditionInfo("dNSHostName", MultiValueCondition)},
                { ParameterId.Location, new ConditionInfo("location", MultiValueCondition)},
                { ParameterId.OSName, new ConditionInfo("operatingSystem", MultiValueCondition)},
                { ParameterId.OSVersion, new ConditionInfo("operatingSystemVersion", MultiValueCondition)},
                { ParameterId.OSServicePack, new ConditionInfo("operatingSystemServicePack", MultiValueCondition)},
                { ParameterId.Predefined, new ConditionInfo("edsaIsPredefined", MultiValueCondition)},
                { ParameterId.Precedence, new ConditionInfo("msDS-PasswordSettingsPrecedence", MultiValueCondition)},
                { ParameterId.ReversibleEncriptionEnabled, new ConditionInfo("msDS-PasswordReversibleEncryptionEnabled", MultiValueCondition)},
                { ParameterId.PasswordHistoryLength, new ConditionInfo("msDS-PasswordHistoryLength", MultiValueCondition)},
                { ParameterId.PasswordComplexityEnabled, new ConditionInfo("msDS-PasswordComplexityEnabled", MultiValueCondition)},
                { ParameterId.MinimumPasswordLength, new ConditionInfo("msDS-MinimumPasswordLength", MultiValueCondition)},
                { ParameterId.LockoutTreshold, new ConditionInfo("msDS-LockoutThreshold", MultiValueCondition)},
                { ParameterId.MinimumPasswordAge, new ConditionInfo("msDS-MinimumPasswordAge", MultiValueCondition)},
                { ParameterId.MaximumPasswordAge, new ConditionInfo("msDS-MaximumPasswordAge", MultiValueCondition)},
                { ParameterId.ResetLockoutCounterAfter, new ConditionInfo("msDS-LockoutObservationWindow", MultiValueCondition)},
                { ParameterId.LockoutDuration, new ConditionInfo("msDS-LockoutDuration", MultiValueCondition)},
                { ParameterId.Keywords, new ConditionInfo("edsvaKeywords", MultiValueCondition)},
                { ParameterId.ManagedBy, new ConditionInfo("managedBy", MultiValueCondition)},
                { ParameterId.SecondaryOwner, new ConditionInfo("edsvaSecondaryOwners", MultiValueCondition)},
                { ParameterId.Published, new ConditionInfo("edsvaPublished", MultiValueCondition)},
                { ParameterId.RequireSecondaryOwnerApproval, new ConditionInfo("edsvaApprovalBySecondaryOwnerRequired", MultiValueCondition)},
                { ParameterId.RequireManagerApproval, new ConditionInfo("edsvaApprovalByPrimaryOwnerRequired", MultiValueCondition)},
                { ParameterId.ManagerCanUpdateMembershipList, new ConditionInfo("edsaManagerCanUpdateMembershipList", MultiValueCondition)},
                { ParameterId.SecondaryOwnersCanUpdateMembershipList, new ConditionInfo("edsvaSecondaryOwnersCanUpdateMembershipList", MultiValueCondition)}
            };
        }

        /// <summary>
        /// Builds the simple attribute conditions first, then appends the lifecycle group and the
        /// ObjectAttributes group. If date validation throws, the conditions built so far are
        /// discarded and the exception reaches the caller.
        /// </summary>
        IConditions ISearchConditionsBuilder.CreateConditions(IParameterCollection parameters)
        {
            ConditionCollection conditions = new ConditionCollection();
            // Enumerating the collection yields ParameterId values, so each present parameter is
            // visited once.
            foreach (ParameterId parameter in parameters)
            {
                ConditionInfo pair;
                // Ids without a map entry, such as the date parameters, are skipped here rather
                // than rejected.
                if (this.map.TryGetValue(parameter, out pair))
                {
                    // The value is handed over unconverted; how a single value or an array of
                    // values becomes a condition is left to the builder.
                    conditions.Set(pair.CreatorFunc(pair.Attribute, parameters.Get(parameter).Value));
                }
            }

            // Runs both date validations before any range is built, so conflicting date parameters
            // throw ParameterValidationException.
            conditions.Add(ResolveLifecycleConditions(parameters));
            conditions.Add(ResolveConditionsForObjectAttributes(parameters));

            return conditions;
        }

        /// <summary>
        /// Matches the CreatorFunc signature so it can be stored in the table; it simply forwards
        /// the attribute and value to the builder.
        /// </summary>
        private ICondition MultiValueCondition(string attribute, object value)
        {
            return builder.CreateCondition(attribute, value);
        }

        /// <summary>
        /// Lets the caller filter on arbitrary attributes given as a hashtable of attribute name to
        /// value.
        /// </summary>
        private IConditions ResolveConditionsForObjectAttributes(IParameterCollection parameters)
        {
            ConditionCollection conditions = new ConditionCollection();
            
            ParameterValue parameter = parameters.Get(ParameterId.ObjectAttributes);
            // An absent ObjectAttributes parameter yields an empty collection rather than null, so
            // the caller can always add the result.
            if (parameter.IsEmpty)
            {
                return conditions;
            }

            // A value that is not a Hashtable is ignored and produces no conditions instead of an
            // error.
            var hash = parameter.Value as Hashtable;
            if (hash == null)
            {
                return conditions;
            }

            foreach (DictionaryEntry entry in hash)
            {
                // Entries whose key is not a string are skipped; string keys are used verbatim as
                // attribute names, with no check against the mapped table.
                string key = entry.Key as string;
                if(key != null)
                {
                    conditions.Set(MultiValueCondition(key, entry.Value));
                }
            }

            return conditions;
        }

        /// <summary>
        /// Builds one whenCreated range from the optional CreatedAfter and CreatedBefore bounds;
        /// either bound may be missing.
        /// </summary>
        private ICondition ResolveCreatedAfterAndCreatedBefore(IParameterCollection parameters)
        {
            string start = null;
            string end = null;
            ParameterValue parameter = parameters.Get(ParameterId.CreatedAfter);
            if (!parameter.IsEmpty)
            {
                // The value is cast directly, so a non-DateTime value throws InvalidCastException.
                DateTime dateTime = (DateTime)parameter.Value;
                // Local and Unspecified times are treated as local and shifted to UTC before
                // formatting, so the range matches the UTC generalized time stored in whenCreated.
                DateTime utcVal = dateTime.ToUniversalTime();
                start = QConvert.ToGeneralizedTimeUTC(utcVal);
            }

            parameter = parameters.Get(ParameterId.CreatedBefore);
            if (!parameter.IsEmpty)
            {
                DateTime dateTime = (DateTime)parameter.Value;
                DateTime utcVal = dateTime.ToUniversalTime();
                end = QConvert.ToGeneralizedTimeUTC(utcVal);
            }

            // With neither bound there is no range at all; with one bound the factory gets null
            // for the other side, which gives an open-ended range.
            if(start == null && end == null)
            {
                return ConditionFactory.Empty;
            }

            return this.factory.CreateRangeCondition("whenCreated", start, end);
        }

        /// <summary>
        /// Expands CreatedOn into a range covering the whole local calendar day of the given value;
        /// the time of day is discarded.
        /// </summary>
        private ICondition ResolveCreatedAt(IParameterCollection parameters)
        {
            ParameterValue parameter = parameters.Get(ParameterId.CreatedOn);
            if (parameter.IsEmpty)
            {
                return ConditionFactory.Empty;
            }

            DateTime dateTime = (DateTime)parameter.Value;
            DateTime start = dateTime.Date.ToUniversalTime();
            // A value at 15:30 gives local bounds of 00:00:00 and 23:59:59.9999999 on that day; at
            // UTC+2 these become 22:00:00 the previous day and 21:59:59.9999999 UTC. Subtracting
            // one tick keeps the end inside the same day instead of touching the next midnight.
            DateTime end = dateTime.Date.AddDays(1).AddTicks(-1).ToUniversalTime();

            string startStr = QConvert.ToGeneralizedTimeUTC(start);
            string endStr = QConvert.ToGeneralizedTimeUTC(end);

            return this.factory.CreateRangeCondition("whenCreated", startStr, endStr);
        }

        /// <summary>
        /// Same scheme as the creation range, but on whenChanged using ChangedAfter and
        /// ChangedBefore.
        /// </summary>
        private ICondition ResolveChangedAfterAndChangedBefore(IParameterCollection parameters)
        {
            string start = null;
            string end = null;

            ParameterValue parameter = parameters.Get(ParameterId.ChangedAfter);
            if (!parameter.IsEmpty)
            {
                DateTime dateTime = (DateTime)parameter.Value;
                DateTime utcVal = dateTime.ToUniversalTime();
                start = QConvert.ToGeneralizedTimeUTC(utcVal);
            }

            parameter = parameters.Get(ParameterId.ChangedBefore);
            if (!parameter.IsEmpty)
            {
                DateTime dateTime = (DateTime)parameter.Value;
                DateTime utcVal = dateTime.ToUniversalTime();
                end = QConvert.ToGeneralizedTimeUTC(utcVal);
            }

            if (end == null && start == null)
            {
                return ConditionFactory.Empty;
            }

            return this.factory.CreateRangeCondition("whenChanged", start, end);
        }

        /// <summary>
        /// Same whole-day expansion as ResolveCreatedAt, applied to ChangedAt and the whenChanged
        /// attribute.
        /// </summary>
        private ICondition ResolveChangedAt(IParameterCollection parameters)
        {
            ParameterValue parameter = parameters.Get(ParameterId.ChangedAt);
            if (parameter.IsEmpty)
            {
                return ConditionFactory.Empty;
            }

            DateTime dateTime = (DateTime)parameter.Value;
            DateTime start = dateTime.Date.ToUniversalTime();
            DateTime end = dateTime.Date.AddDays(1).AddTicks(-1).ToUniversalTime();

            string startStr = QConvert.ToGeneralizedTimeUTC(start);
            string endStr = QConvert.ToGeneralizedTimeUTC(end);

            return this.factory.CreateRangeCondition("whenChanged", startStr, endStr);
        }

        /// <summary>
        /// Enforces that CreatedOn is not combined with CreatedAfter or CreatedBefore, and that
        /// CreatedAfter is not later than CreatedBefore; equal bounds are accepted.
        /// </summary>
        private static void ValidateCreationParameters(IParameterCollection parameters)
        {
            ParameterValue createdOn = parameters.Get(ParameterId.CreatedOn);
            ParameterValue createdAfter = parameters.Get(ParameterId.CreatedAfter);
            ParameterValue createdBefore = parameters.Get(ParameterId.CreatedBefore);

            if (!createdAfter.IsEmpty && !createdOn.IsEmpty)
            {
                throw new ParameterValidationException("");
            }

            if (!createdBefore.IsEmpty && !createdOn.IsEmpty)
            {
                throw new ParameterValidationException("");
            }

            // Compares the raw DateTime values before any UTC conversion; DateTime comparison uses
            // ticks only and ignores Kind.
            if (!createdAfter.IsEmpty && !createdBefore.IsEmpty && (DateTime)createdAfter.Value > (DateTime)createdBefore.Value)
            {
                throw new ParameterValidationException("");
            }
        }

        /// <summary>
        /// Applies the same three rules to ChangedAt, ChangedAfter and ChangedBefore.
        /// </summary>
        private static void ValidateChangeParameters(IParameterCollection parameters)
        {
            ParameterValue changedAt = parameters.Get(ParameterId.ChangedAt);
            ParameterValue changedAfter = parameters.Get(ParameterId.ChangedAfter);
            ParameterValue changedBefore = parameters.Get(ParameterId.ChangedBefore);

            if (!changedAfter.IsEmpty && !changedAt.IsEmpty)
            {
                throw new ParameterValidationException("");
            }

            if (!changedBefore.IsEmpty && !changedAt.IsEmpty)
            {
                throw new ParameterValidationException("");
            }

            if (!changedAfter.IsEmpty && !changedBefore.IsEmpty && (DateTime)changedAfter.Value > (DateTime)changedBefore.Value)
            {
                throw new ParameterValidationException("");
            }
        }

        /// <summary>
        /// Validation must come first: the resolvers assume consistent input and would otherwise
        /// build overlapping or inverted ranges.
        /// </summary>
        private IConditions ResolveLifecycleConditions(IParameterCollection parameters)
        {
            ValidateCreationParameters(parameters);
            ValidateChangeParameters(parameters);
            ConditionCollection conditions = new ConditionCollection();
            // Because validation rules out CreatedOn together with CreatedAfter or CreatedBefore,
            // at most one of the next two calls yields a non-empty condition; the same holds for
            // the two change calls.
            conditions.Set(ResolveCreatedAt(parameters));
            conditions.Set(ResolveCreatedAfterAndCreatedBefore(parameters));
            conditions.Set(ResolveChangedAt(parameters));
            conditions.Set(ResolveChangedAfterAndChangedBefore(parameters));

            return conditions;
        }
    }
}
