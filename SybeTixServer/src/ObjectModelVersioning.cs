using System;

namespace SybeTixServer
{
	/// <summary>
	/// Provides utility methods to compare <see cref="ObjectModelVersioning"/>
	/// versions, and to manipulate these values.
	/// </summary>
	public class ObjectModelVersioning : IComparable<ObjectModelVersioning>
	{
		public static ObjectModelVersioning MinValue = new ObjectModelVersioning("0", "0", "0");
		public const string CurrentVersion = "6.8.0";
		/// <summary>
		/// Must stay after MinValue. Static initializers run in textual order, and Parse returns
		/// MinValue for malformed input.
		/// </summary>
		public static ObjectModelVersioning CurrentValue =
			Parse(CurrentVersion);

		public static ObjectModelVersioning Parse(string value)
		{
			if (string.IsNullOrEmpty(value))
			{
				return MinValue;
			}

			string[] parts = value.Split('.');

			if (parts.Length != 3)
			{
				return MinValue;
			}

			return new ObjectModelVersioning(parts[0], parts[1], parts[2]);
		}

		public ObjectModelVersioning(string major, string minor, string build)
		{
			if (major == null)
			{
				throw new ArgumentNullException("major");
			}

			if (minor == null)
			{
				throw new ArgumentNullException("minor");
			}

			if (build == null)
			{
				throw new ArgumentNullException("build");
			}

			Major = major;
			Minor = minor;
			Build = build;
		}

		public string Major { get; private set; }

		public string Minor { get; private set; }

		public string Build { get; private set; }

		#region IComparable<T> implementation

		public int CompareTo(ObjectModelVersioning other)
		{
			return Compare(this, other);
		}
		
		#endregion

		/// <summary>
		/// Compares two <see cref="ObjectModelVersioning"/> versions.
		/// </summary>
		/// <param name="left">
		/// The first <see cref="ObjectModelVersioning"/> to compare.
		/// </param>
		/// <param name="right">
		/// The second <see cref="ObjectModelVersioning"/> to compare.
		/// </param>
		/// <returns>
		/// For <paramref name="left"/> &gt; <paramref name="right"/>, the method
		/// returns a positive value.
		/// For <paramref name="left"/> &lt; <paramref name="right"/>, the method
		/// returns a negative value.
		/// For <paramref name="left"/> = <paramref name="right"/>, the method
		/// returns 0.
		/// </returns>
		private static int Compare(ObjectModelVersioning left, ObjectModelVersioning right)
		{
			// Comparing against null throws instead of returning a positive value.
			if (left == null)
			{
				throw new ArgumentNullException("left");
			}

			if (right == null)
			{
				throw new ArgumentNullException("right");
			}

			// Major, then Minor, then Build. The first nonzero result decides.
			int result = CompareStrings(left.Major, right.Major);
			if (result != 0)
			{
				return result;
			}

			result = CompareStrings(left.Minor, right.Minor);
			if (result != 0)
			{
				return result;
			}

			return CompareStrings(left.Build, right.Build);
		}

		private static int CompareStrings(string thisStr, string otherStr)
		{
			// A "*" part ranks above any other part. Two "*" parts reach the string comparison and
			// compare equal.
			if (thisStr == "*")
			{
				if (otherStr != "*")
				{
					return 1;
				}
			}
			else if (otherStr == "*")
			{
				return -1;
			}
			// Parts compare as text, ordinal and ignoring case, not as numbers: "10" compares
			// lower than "9".
			return String.Compare(thisStr, otherStr,
				StringComparison.OrdinalIgnoreCase);
		}

		#region Overriden methods

		public override bool Equals(object obj)
		{
			if (!(obj is ObjectModelVersioning))
			{
				return false;
			}

			return (this == (ObjectModelVersioning)obj);
		}

		public override string ToString()
		{
			// Produces the same dotted three-part form that Parse accepts.
			return string.Format("{0}.{1}.{2}", Major, Minor, Build);
		}

		#endregion
	}
}
