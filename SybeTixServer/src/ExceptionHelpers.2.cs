/*
 * Null-argument guards; the one-argument overload always names the parameter "value" in the
 * exception.
 */
using System;

namespace SybeTixServer
{
	internal static class ExceptionHelpers
	{
		public static void ThrowIfNull(object value, string name)
		{
			if (value == null)
				throw new ArgumentNullException(name);
		}

		public static void ThrowIfNull(object value)
		{
			if (value == null)
				throw new ArgumentNullException("value");
		}
	}
}
