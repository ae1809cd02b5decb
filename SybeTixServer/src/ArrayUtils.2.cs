using System;

namespace SybeTixServer
{
	/// <summary>
	/// Provides array-related utility methods.
	/// </summary>
	/// <remarks>
	/// The class is implemented as a set of static methods that support typical
	/// operations on arrays.
	/// </remarks>
	public static class ArrayUtils
	{
		/// <summary>
		/// Concatenates two arrays.
		/// </summary>
		/// <typeparam name="T">
		/// The type of elements in the arrays.
		/// </typeparam>
		/// <param name="a">
		/// An array to concatenate.
		/// </param>
		/// <param name="b">
		/// An array to concatenate.
		/// </param>
		/// <returns>
		/// A new array that contains the elements of <paramref name="a"/>
		/// followed by the elements of <paramref name="b"/>.
		/// </returns>
		public static T[] Concat<T>(T[] a, T[] b)
		{
			// Example: with a.Length 2 and b.Length 3 the result has length 5, and b starts at
			// index 2. A null argument throws NullReferenceException at Length. Elements are
			// copied shallowly.
			T[] result = new T[a.Length + b.Length];
			Array.Copy(a, result, a.Length);
			Array.Copy(b, 0, result, a.Length, b.Length);
			return result;
		}

		/// <summary>
		/// Concatenates three arrays.
		/// </summary>
		/// <typeparam name="T">
		/// The type of elements in the arrays.
		/// </typeparam>
		/// <param name="a">
		/// An array to concatenate.
		/// </param>
		/// <param name="b">
		/// An array to concatenate.
		/// </param>
		/// <param name="c">
		/// An array to concatenate.
		/// </param>
		/// <returns>
		/// A new array that contains the elements of <paramref name="a"/>
		/// followed by the elements of <paramref name="b"/>
		/// followed by the elements of <paramref name="c"/>.
		/// </returns>
		public static T[] Concat<T>(T[] a, T[] b, T[] c)
		{
			T[] result = new T[a.Length + b.Length + c.Length];
			Array.Copy(a, result, a.Length);
			Array.Copy(b, 0, result, a.Length, b.Length);
			// c starts after both earlier arrays. With lengths 2, 3 and 4, c lands at index 5.
			Array.Copy(c, 0, result, a.Length + b.Length, c.Length);
			return result;
		}

		/// <summary>
		/// Concatenates multiple arrays that are passed as parameters.
		/// </summary>
		/// <typeparam name="T">
		/// The type of elements in the arrays.
		/// </typeparam>
		/// <param name="arrays">
		/// The arrays to concatenate.
		/// </param>
		/// <returns>
		/// A new array that contains the elements of all arrays in
		/// the parameters array.
		/// </returns>
		public static T[] Concat<T>(params T[][] arrays)
		{
			// Two passes: first sum the lengths so the result is allocated once, then copy,
			// reusing size as the write offset. Example: lengths 2, 0 and 3 give size 5 and
			// offsets 0, 2 and 2. No arrays gives an empty result.
			int size = 0;
			foreach (T[] array in arrays)
			{
				size += array.Length;
			}

			T[] result = new T[size];
			size = 0;
			foreach (T[] array in arrays)
			{
				Array.Copy(array, 0, result, size, array.Length);
				size += array.Length;
			}
			return result;
		}

		/// <summary>
		/// Selects a section of the source array.
		/// </summary>
		/// <typeparam name="T">
		/// The type of elements in the arrays.
		/// </typeparam>
		/// <param name="array">
		/// The source array.
		/// </param>
		/// <param name="start">
		/// The starting position in the source array.
		/// </param>
		/// <param name="length">
		/// The desired length of the section.
		/// </param>
		/// <returns>
		/// A new array that contains the section selected from the
		/// <paramref name="array"/>.
		/// </returns>
		public static T[] Section<T>(T[] array, int start, int length)
		{
			if (start < 0)
				throw new ArgumentOutOfRangeException("start");
			// Rejects sections that run past the end. With a 5-element array and start 3, length 2
			// passes and length 3 throws.
			if (length < 0 || start + length > array.Length)
				throw new ArgumentOutOfRangeException("length");

			// A length of 0 returns an empty array.
			T[] result = new T[length];
			Array.Copy(array, start, result, 0, length);
			return result;
		}

		/// <summary>
		/// Determines whether any two specified arrays of the same type hold
		/// equal contents.
		/// </summary>
		/// <typeparam name="T">
		/// The type of elements in the arrays.
		/// </typeparam>
		/// <returns>
		/// <c>true</c> if all elements in the first array are equal
		/// to the corresponding elements in the second array;
		/// otherwise <c>false</c>.
		/// </returns>
		public static bool AreEqual<T>(T[] a, T[] b)
			where T : IEquatable<T>
		{
			// Arrays of different length are unequal without comparing elements. Two empty arrays
			// are equal.
			if (a.Length != b.Length)
				return false;

			for (int i = 0 ; i < a.Length ; i++)
			{
				// When T is a reference type, a null element in a makes this call throw.
				if (!a[i].Equals(b[i]))
					return false;
			}
			return true;
		}
	}
}
