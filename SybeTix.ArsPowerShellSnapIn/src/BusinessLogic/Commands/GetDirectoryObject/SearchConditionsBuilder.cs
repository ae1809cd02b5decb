using System;
using System.Collections;
using System.Collections.Generic;

using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Filtering;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters;
using SybeTix.ArsPowerShellSnapIn.Utility;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.GetDirectoryObject
{
	/// <summary>
	/// Creates a set of conditions based on parameters.
	/// </summary>
	internal class SearchConditionsBuilder : ISearchConditionsBuilder
	{
		/// <summary>
		/// Initializes a new instance of <see cref="SearchConditionsBuilder"/> class.
		/// </summary>
		public SearchConditionsBuilder()
		{
			// Each parameter maps to one directory attribute and a builder function. The four
			// password age, lockout window and duration entries use LongValueCondition because
			// their values arrive as ILongValue. A parameter with no entry here produces no
			// condition in CreateConditions.
			_map = new Dictionary<ParameterId, ConditionInfo>
	{
		{ParameterId.Name, new ConditionInfo("name", this.SimpleCondition)},
		{
			ParameterId.DisplayName,
			new ConditionInfo("displayName", this.SimpleCondition)
		},
		{ParameterId.Description, new ConditionInfo("description", this.SimpleCondition)},
		{
			ParameterId.Anr,
			new ConditionInfo("anr", this.SimpleCondition)
		},
		{ParameterId.City, new ConditionInfo("l", this.SimpleCondition)},
		{ParameterId.Company, new ConditionInfo("company", this.SimpleCondition)},
		{
			ParameterId.Department,
			new ConditionInfo(
				"department", this.SimpleCondition)
		},
		{
			ParameterId.Fax,
			new ConditionInfo("facsimileTelephoneNumber",
				this.SimpleCondition)
		},
		{
			ParameterId.FirstName,
			new ConditionInfo("givenName", this.SimpleCondition)
		},
		{
			ParameterId.HomePhone,
			new ConditionInfo("homePhone", this.SimpleCondition)
		},
		{
			ParameterId.Initials,
			new ConditionInfo("initials", this.SimpleCondition)
		},
		{
			ParameterId.LastName,
			new ConditionInfo("sn",
				this.SimpleCondition)
		},
		{
			ParameterId.MobilePhone,
			new ConditionInfo("mobile",
				this.SimpleCondition)
		},
		{
			ParameterId.Notes,
			new ConditionInfo("info",
				this.SimpleCondition)
		},
		{
			ParameterId.Office,
			new ConditionInfo("physicalDeliveryOfficeName",
				this.SimpleCondition)
		},
		{
			ParameterId.Pager,
			new ConditionInfo("pager",
				this.SimpleCondition)
		},
		{
			ParameterId.PhoneNumber,
			new ConditionInfo("telephoneNumber",
				this.SimpleCondition)
		},
		{
			ParameterId.PostalCode,
			new ConditionInfo("postalCode",
				this.SimpleCondition)
		},
		{
			ParameterId.PostOfficeBox,
			new ConditionInfo("postOfficeBox",
				this.SimpleCondition)
		},
		{
			ParameterId.SamAccountName,
			new ConditionInfo("sAMAccountName",
				this.SimpleCondition)
		},
		{
			ParameterId.StateOrProvince,
			new ConditionInfo("st",
				this.SimpleCondition)
		},
		{
			ParameterId.StreetAddress,
			new ConditionInfo("streetAddress",
				this.SimpleCondition)
		},
		{ParameterId.Title, new ConditionInfo("title", this.SimpleCondition)},
		{
			ParameterId.UserPrincipalName,
			new ConditionInfo("userPrincipalName", this.SimpleCondition)
		},
		{
			ParameterId.WebPage,
			new ConditionInfo("wWWHomePage", this.SimpleCondition)
		},
		{
			ParameterId.HomeDirectory,
			new ConditionInfo("homeDirectory", this.SimpleCondition)
		},
		{
			ParameterId.HomeDrive,
			new ConditionInfo("homeDrive", this.SimpleCondition)
		},
		{
			ParameterId.ProfilePath,
			new ConditionInfo("profilePath", this.SimpleCondition)
		},
		{
			ParameterId.LogonScript,
			new ConditionInfo("scriptPath", this.SimpleCondition)
		},
		{ParameterId.Email, new ConditionInfo("mail", this.SimpleCondition)},
		{
			ParameterId.DnsName,
			new ConditionInfo("dNSHostName", this.SimpleCondition)
		},
		{
			ParameterId.Location,
			new ConditionInfo("location", this.SimpleCondition)
		},
		{
			ParameterId.OSName,
			new ConditionInfo("operatingSystem", this.SimpleCondition)
		},
		{
			ParameterId.OSVersion,
			new ConditionInfo("operatingSystemVersion", this.SimpleCondition)
		},
		{
			ParameterId.OSServicePack,
			new ConditionInfo("operatingSystemServicePack", this.SimpleCondition)
		},
		{
			ParameterId.Predefined,
			new ConditionInfo("edsaIsPredefined",
				this.SimpleCondition)
		},
		{
			ParameterId.Precedence,
			new ConditionInfo("msDS-PasswordSettingsPrecedence", this.SimpleCondition)
		},
		{
			ParameterId.ReversibleEncriptionEnabled,
			new ConditionInfo("msDS-PasswordReversibleEncryptionEnabled", this.SimpleCondition)
		},
		{
			ParameterId.PasswordHistoryLength,
			new ConditionInfo("msDS-PasswordHistoryLength", this.SimpleCondition)
		},
		{
			ParameterId.PasswordComplexityEnabled,
			new ConditionInfo("msDS-PasswordComplexityEnabled", this.SimpleCondition)
		},
		{
			ParameterId.MinimumPasswordLength,
			new ConditionInfo("msDS-MinimumPasswordLength", this.SimpleCondition)
		},
		{
			ParameterId.LockoutTreshold,
			new ConditionInfo("msDS-LockoutThreshold", this.SimpleCondition)
		},
		{
			ParameterId.MinimumPasswordAge,
			new ConditionInfo("msDS-MinimumPasswordAge", this.LongValueCondition)
		},
		{
			ParameterId.MaximumPasswordAge,
			new ConditionInfo("msDS-MaximumPasswordAge", this.LongValueCondition)
		},
		{
			ParameterId.ResetLockoutCounterAfter,
			new ConditionInfo("msDS-LockoutObservationWindow", this.LongValueCondition)
		},
		{
			ParameterId.LockoutDuration,
			new ConditionInfo("msDS-LockoutDuration", this.LongValueCondition)
		}
	};
		}

		IConditions ISearchConditionsBuilder.CreateConditions(IParameterCollection parameters)
		{
			ConditionCollection result = new ConditionCollection();

			foreach (ParameterId pid in parameters)
			{
				ConditionInfo condinfo;
				if (_map.TryGetValue(pid, out condinfo))
				{
					// Every parameter id that has an entry in the map yields one condition, and
					// its value is passed on as is. Ids with no entry, such as the date and
					// ObjectAttributes parameters, are skipped here and handled below.
					result.Set(condinfo.CreatorFunc(condinfo.Attribute, parameters.Get(pid).Value));
				}
			}

			// This call can throw, which stops the whole search before the attribute pairs are
			// added.
			result.Add(ResolveLifecycleConditions(parameters));
			result.Add(ResolveConditionsForObjectAttributes(parameters));

			return result;
		}

		#region Tools

		/// <summary>
		/// Creates an equality condition for the specified parameter and its value
		/// </summary>
		/// <param name="attribute">The LDAP attribute the equality form will applyied to</param>
		/// <param name="value">Used as the assertion value in an equality condition (to which the specified attribute will be compared)</param>
		/// <returns>Flat equiality contition object</returns>
		private ICondition SimpleCondition(string attribute, object value)
		{
			return Condition.Attribute(attribute).EqualTo(value);
		}

		private ICondition LongValueCondition(string attribute, object value)
		{
			// A null value gives an equality against null. A non-null value that is not ILongValue
			// throws InvalidCastException.
			ILongValue val = (ILongValue)value;
			object result = null;

			if (val != null)
			{
				result = val.AsLong;
			}

			return Condition.Attribute(attribute).EqualTo(result);
		}

		/// <summary>
		/// Add to the specified set of conditions the condition defined by the specified parameter
		/// </summary>
		/// <param name="conditions">The condition set to add the equality condition to</param>
		/// <param name="parameters">Parameter collection containing the values of popular query parameters that can be searched for</param>
		/// <param name="parameterId">The parameter for which to create the condition, if specified</param>
		/// <param name="attributeName">The LDAP attribute name the parameter maps to</param>
		static void AddCondition(ConditionCollection conditions,
			IParameterCollection parameters, ParameterId parameterId, string attributeName)
		{
			ParameterValue val = parameters.Get(parameterId);
			// An empty parameter adds nothing to the collection.
			if (!val.IsEmpty)
			{
				conditions.Set(Condition.Attribute(attributeName).EqualTo(val.Value));
			}
		}

		/// <summary>
		/// Add to the specified set of conditions the condition defined by the specified parameter
		/// </summary>
		/// <param name="conditions">The condition set to add the equality condition to</param>
		/// <param name="parameters">Parameter collection containing the values of popular query parameters that can be searched for</param>
		/// <param name="parameterId">The parameter for which to create the condition, if specified</param>
		/// <param name="attributeName">The LDAP attribute name the parameter maps to</param>
		static void AddLongValueCondition(ConditionCollection conditions,
			IParameterCollection parameters, ParameterId parameterId, string attributeName)
		{
			ParameterValue val = parameters.Get(parameterId);
			// An empty parameter adds nothing. A present but null ILongValue still gives an
			// equality against null.
			if (val.IsEmpty)
			{
				return;
			}

			ILongValue lv = (ILongValue)val.Value;
			object v = null;
			if (lv != null)
			{
				v = lv.AsLong;
			}

			conditions.Set(Condition.Attribute(attributeName).EqualTo(v));
		}

		private static IConditions ResolveConditionsForObjectAttributes(IParameterCollection parameters)
		{
			ConditionCollection conditions = new ConditionCollection();
			ParameterValue val = parameters.Get(ParameterId.ObjectAttributes);
			if (val.IsEmpty)
			{
				return conditions;
			}

			// A value that is not a Hashtable is ignored, and the result is an empty collection.
			Hashtable storage = val.Value as Hashtable;
			if (storage == null)
			{
				return conditions;
			}

			// Hashtable enumeration order is unspecified, so the pairs are added in no fixed
			// order.
			foreach (DictionaryEntry it in storage)
			{
				// Entries whose key is not a string are skipped. The value is compared as given,
				// with no type conversion.
				string key = it.Key as string;
				if (key != null)
				{
					conditions.Set(Condition.Attribute(key).EqualTo(it.Value));
				}
			}

			return conditions;
		}

		/// <summary>
		/// Create condition using -CreatedAfter and -CreatedBefore parameters
		/// </summary>
		/// <param name="parameters">Parameter collection containing the values of popular query parameters that can be searched for</param>
		static ICondition ResolveCreatedAfterAndCreatedBefore(IParameterCollection parameters)
		{
			string createdAfter = null;
			string createdBefore = null;

			ParameterValue param = parameters.Get(ParameterId.CreatedAfter);
			if (!param.IsEmpty)
			{
				DateTime d = (DateTime)param.Value;
				// ToUniversalTime treats a DateTime whose Kind is Unspecified as local time. A Utc
				// value is left unchanged.
				DateTime utcDateTime = d.ToUniversalTime();
				createdAfter = QConvert.ToGeneralizedTimeUTC(utcDateTime);
			}

			param = parameters.Get(ParameterId.CreatedBefore);
			if (!param.IsEmpty)
			{
				DateTime d = (DateTime)param.Value;
				DateTime utcDateTime = d.ToUniversalTime();
				createdBefore = QConvert.ToGeneralizedTimeUTC(utcDateTime);
			}

			// Either bound stays null when its parameter is absent, so a single -CreatedAfter or
			// -CreatedBefore gives a one-sided range.
			return Condition.Attribute("whenCreated").GreaterThen(createdAfter).LesserThen(createdBefore);
		}

		/// <summary>
		/// Create condition using -CreatedOn parameter.
		/// </summary>
		/// <param name="parameters">Parameter collection containing the values of popular query parameters that can be searched for</param>
		static ICondition ResolveCreatedAt(IParameterCollection parameters)
		{
			ParameterValue param = parameters.Get(ParameterId.CreatedOn);
			// An absent -CreatedOn gives Condition.Empty.
			if (param.IsEmpty)
			{
				return Condition.Empty;
			}

			DateTime d = (DateTime)param.Value;
			// -CreatedOn covers the whole local calendar day, from local midnight to one tick
			// before the next midnight, and only then converts to UTC. For example, at a local
			// offset of UTC+2, day D becomes D-1 22:00:00 to D 21:59:59.9999999 in UTC.
			string createdAfter = QConvert.ToGeneralizedTimeUTC(d.Date.ToUniversalTime());
			string createdBefore = QConvert.ToGeneralizedTimeUTC(d.Date.AddDays(1).AddTicks(-1).ToUniversalTime());

			return Condition.Attribute("whenCreated").GreaterThen(createdAfter).LesserThen(createdBefore);
		}

		/// <summary>
		/// Create condition using -ChangedAfter and -ChangedBefore parameters.
		/// </summary>
		/// <param name="parameters">Parameter collection containing the values of popular query parameters that can be searched for</param>
		static ICondition ResolveChangedAfterAndChangedBefore(IParameterCollection parameters)
		{
			string changedAfter = null;
			string changedBefore = null;

			ParameterValue param = parameters.Get(ParameterId.ChangedAfter);
			if (!param.IsEmpty)
			{
				DateTime d = (DateTime)param.Value;
				DateTime utcDateTime = d.ToUniversalTime();
				changedAfter = QConvert.ToGeneralizedTimeUTC(utcDateTime);
			}

			param = parameters.Get(ParameterId.ChangedBefore);
			if (!param.IsEmpty)
			{
				DateTime d = (DateTime)param.Value;
				DateTime utcDateTime = d.ToUniversalTime();
				changedBefore = QConvert.ToGeneralizedTimeUTC(utcDateTime);
			}

			// Either bound stays null when its parameter is absent, so a single -ChangedAfter or
			// -ChangedBefore gives a one-sided range.
			return Condition.Attribute("whenChanged").GreaterThen(changedAfter).LesserThen(changedBefore);
		}

		/// <summary>
		/// Create condition using -ChangedAt parameter.
		/// </summary>
		/// <param name="parameters">Parameter collection containing the values of popular query parameters that can be searched for</param>
		static ICondition ResolveChangedAt(IParameterCollection parameters)
		{
			ParameterValue param = parameters.Get(ParameterId.ChangedAt);
			// An absent -ChangedAt gives Condition.Empty.
			if (param.IsEmpty)
			{
				return Condition.Empty;
			}

			DateTime d = (DateTime)param.Value;
			// Same whole-day window as -CreatedOn, but applied to whenChanged. Both ends are built
			// from the local date before conversion to UTC.
			string changedAfter = QConvert.ToGeneralizedTimeUTC(d.Date.ToUniversalTime());
			string changedBefore = QConvert.ToGeneralizedTimeUTC(d.Date.AddDays(1).AddTicks(-1).ToUniversalTime());

			return Condition.Attribute("whenChanged").GreaterThen(changedAfter).LesserThen(changedBefore);
		}

		/// <summary>
		/// Validate the -CreatedOn and -CreatedAfter and -CreatedBefore parameters.
		/// </summary>
		/// <param name="parameters">Parameter collection containing the values of popular query parameters that can be searched for</param>
		static void ValidateCreationParameters(IParameterCollection parameters)
		{
			ParameterValue on = parameters.Get(ParameterId.CreatedOn);
			ParameterValue createdAfter = parameters.Get(ParameterId.CreatedAfter);
			ParameterValue createdBefore = parameters.Get(ParameterId.CreatedBefore);

			// -CreatedOn cannot be combined with either -CreatedAfter or -CreatedBefore.
			if (!createdAfter.IsEmpty && !on.IsEmpty)
			{
				throw new ParameterValidationException("");
			}

			if (!createdBefore.IsEmpty && !on.IsEmpty)
			{
				throw new ParameterValidationException("");
			}

			// Only a reversed range is rejected. Equal After and Before values pass.
			if (!createdAfter.IsEmpty && !createdBefore.IsEmpty
				&& (DateTime)createdAfter.Value > (DateTime)createdBefore.Value)
			{
				throw new ParameterValidationException("");
			}
		}

		/// <summary>
		/// Validate the -ChangedAt and -ChangedAfter and -ChangedBefore parameters.
		/// </summary>
		/// <param name="parameters">Parameter collection containing the values of popular query parameters that can be searched for</param>
		static void ValidateChangeParameters(IParameterCollection parameters)
		{
			ParameterValue at = parameters.Get(ParameterId.ChangedAt);
			ParameterValue changedAfter = parameters.Get(ParameterId.ChangedAfter);
			ParameterValue changedBefore = parameters.Get(ParameterId.ChangedBefore);

			// -ChangedAt cannot be combined with either -ChangedAfter or -ChangedBefore. A
			// reversed range is rejected, and equal values pass.
			if (!changedAfter.IsEmpty && !at.IsEmpty)
			{
				throw new ParameterValidationException("");
			}

			if (!changedBefore.IsEmpty && !at.IsEmpty)
			{
				throw new ParameterValidationException("");
			}

			if (!changedAfter.IsEmpty && !changedBefore.IsEmpty
				&& (DateTime)changedAfter.Value > (DateTime)changedBefore.Value)
			{
				throw new ParameterValidationException("");
			}
		}

		/// <summary>
		/// Create filters for object lifecycle parameters.
		/// </summary>
		/// <param name="parameters">Parameter collection containing the values of popular query parameters that can be searched for</param>
		static IConditions ResolveLifecycleConditions(IParameterCollection parameters)
		{
			// Validation runs before any condition is built. A conflicting or reversed date pair
			// throws ParameterValidationException, and CreateConditions returns nothing.
			ValidateCreationParameters(parameters);
			ValidateChangeParameters(parameters);

			ConditionCollection conditions = new ConditionCollection();

			conditions.Set(ResolveCreatedAt(parameters));
			conditions.Set(ResolveCreatedAfterAndCreatedBefore(parameters));
			conditions.Set(ResolveChangedAt(parameters));
			conditions.Set(ResolveChangedAfterAndChangedBefore(parameters));

			return conditions;
		}

		#endregion

		#region Data

		/// <summary>
		/// Pairs a directory attribute name with the function that turns a parameter value into a
		/// condition on that attribute.
		/// </summary>
		struct ConditionInfo
		{
			public string Attribute;
			public Func<string, object, ICondition> CreatorFunc;

			public ConditionInfo(string attribute, Func<string,object,ICondition> creatorFunc)
			{
				Attribute = attribute;
				CreatorFunc = creatorFunc;
			}
		}

		/// <summary>
		/// Filled once in the constructor and only read afterwards.
		/// </summary>
		private readonly Dictionary<ParameterId, ConditionInfo> _map;
		#endregion
	}
}
