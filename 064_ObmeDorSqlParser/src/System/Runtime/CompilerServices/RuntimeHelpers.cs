#nullable enable

using System;
using System.Runtime.CompilerServices;

namespace System.Runtime.CompilerServices
{
	public static class RuntimeHelpers
	{
		/// <summary>Returns a copy of part of a one-dimensional <see cref="Array"/>.</summary>
		/// <typeparam name="T">The type of the elements in the array.</typeparam>
		/// <param name="array">The array.</param>
		/// <param name="range">The range within the array to get as a copy.</param>
		/// <returns>A copy of the specified range within the array.</returns>
		/// <exception cref="ArgumentOutOfRangeException">
		/// The start or end of <paramref name="range"/> is not within the array bounds.
		/// </exception>
		public static T[] GetSubArray<T>(T[] array, Range range)
		{
			// Throws ArgumentOutOfRangeException when the range falls outside the array; for
			// example, 2..5 on a 6-element array gives offset 2 and length 3.
			var (offset, length) = range.GetOffsetAndLength(array.Length);
			var dest = new T[length];
			Array.Copy(array, offset, dest, 0, length);
			return dest;
		}
	}
}
