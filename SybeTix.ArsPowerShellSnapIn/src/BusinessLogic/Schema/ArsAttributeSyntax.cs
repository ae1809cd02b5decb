/*
 * Maps an Active Roles schema syntax name to an ISyntax object, and supplies default value
 * handling that subclasses refine. Create picks a subclass by exact, case-sensitive name and falls
 * back to this base class for any other name. The public conversion methods accept either a single
 * value or an object array, and pass each element to the protected per-value hooks, so subclasses
 * override only those hooks.
 */
using System;
using System.Text;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Schema
{
	/// <summary>
	/// Implements default behavior for Active Roles Service attribute syntax.
	/// </summary>
	public class ArsAttributeSyntax : ISyntax
	{
		protected const char textQualifierChar = '\'';
		/// <summary>
		/// Serialize joins values with this character and Deserialize splits on it, so ["a","b"]
		/// becomes "a,b" and then two values again.
		/// </summary>
		protected const char valueSeparatorChar = ',';

		private readonly string _name;
		public ArsAttributeSyntax(string name)
		{
			_name = name;
		}

		#region Implementation of ISyntax
		public string Name
		{
			get { return _name; }
		}
		#endregion


		public static ISyntax Create(string syntax)
		{
			// Uses SnapInSettingsTypeChecker by default; of the cases below, only INTEGER8 passes
			// the checker on.
			return Create(syntax, new SnapInSettingsTypeChecker());
		}
		public static ISyntax Create(string syntax, IAttributeTypeChecker typeChecker)
		{
			switch (syntax)
			{
				case ("OctetString"):
				case ("Sid"):
					return new ArsOctetStringSyntax(syntax);

				case ("CaseExactString"):
				case ("CaseIgnoreString"):
				case ("DirectoryString"):
				case ("DN"):
				case ("IA5String"):
				case ("NumericString"):
				case ("OID"):
				case ("PresentationAddress"):
					return new ArsStringSyntax(syntax);

				case ("Enumeration"):
				case ("Integer"):
					return new ArsInt32Syntax(syntax);

				case ("UTCTime"):
				case ("GeneralizedTime"):
					return new ArsDateTimeSyntax(syntax);

				case ("INTEGER8"):
					return new ArsInt64Syntax(typeChecker, syntax);

				case ("Boolean"):
					return new ArsBooleanSyntax(syntax);

				default:
					return new ArsAttributeSyntax(syntax);
			}
		}


		#region Methods for data conversion
		protected virtual object ConvertValueToUserFriendlyForm(string name, object value)
		{
			return value;
		}

		protected virtual string SerializeValue(object value)
		{
			return (null != value) ? value.ToString() : null;
		}
		protected virtual object DeserializeValue(string value)
		{
			return value;
		}
		#endregion


		#region Implementation of ISyntax
		public virtual object ToUserFriendlyForm(string name, object value)
		{
			object[] values = value as object[];
			if (null == values)
				return ConvertValueToUserFriendlyForm(name, value);

			for (int i = 0; i < values.Length; i++)
			{
				// Converts in place, so the caller's array is modified and the same array is
				// returned.
				values[i] = ConvertValueToUserFriendlyForm(name, values[i]);
			}
			return values;
		}

		public virtual string Serialize(object value)
		{
			object[] values = value as object[];
			if (null == values)
				return SerializeValue(value);

			StringBuilder result = new StringBuilder();
			for (int i = 0; i < values.Length; i++)
			{
				result.Append(SerializeValue(values[i]));
				// Puts the separator only between elements: {1,2,3} gives "1,2,3", and an empty
				// array gives an empty string.
				if (values.Length - 1 != i)
				{
					result.Append(valueSeparatorChar);
				}
			}
			return result.ToString();
		}

		public virtual object Deserialize(string value)
		{
			if (null == value)
				return null;

			string[] values = value.Split(new char[] { valueSeparatorChar });
			switch (values.Length)
			{
				case (0):
					return null;

				// A string with no separator comes back as one value, not as a one-element array.
				case (1):
					return DeserializeValue(values[0]);

				default:
					object[] result = new object[values.Length];
					for (int i = 0; i < values.Length; i++)
					{
						result[i] = DeserializeValue(values[i]);
					}
					return result;
			}
		}
		#endregion
	}
}
